using UnityEngine;

public class ScrRotate : MonoBehaviour {
	public float speed;
	public Vector3 rotationAxis;
	public bool localSpace;
	
	// Use this for initialization
	void Start () {
		
	}
	
	// Update is called once per frame
	void Update () {
		// Degrees per second about rotationAxis; localSpace picks Self or World.
		transform.Rotate((rotationAxis * speed)*Time.deltaTime, (localSpace)?Space.Self:Space.World);
	}
}
