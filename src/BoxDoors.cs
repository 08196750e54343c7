/*
 * Gives the child renderer named FrontFace the chosen texture at start, and opens or closes the
 * box by enabling both door rotators and setting their target z angles.
 */
using UnityEngine;

[ExecuteInEditMode ()]
public class BoxDoors : MonoBehaviour {

	public Texture2D	texture;
	public SmoothAnimationRotate leftDoor;
	public SmoothAnimationRotate rightDoor;


	// Use this for initialization
	void Start () {
		Renderer[] renders = gameObject.GetComponentsInChildren<Renderer>();
		foreach (Renderer render in renders) {
			if(render.gameObject.name == "FrontFace"){
				render.material.mainTexture = texture;
			}
		}
	}

	public void OpenDoors(){	
		Debug.Log ("open doors");
		rightDoor.enabled = true;
		leftDoor.enabled = true;
		// The targets are mirrored so the doors swing apart: the right door goes to -170 degrees
		// about z and the left to +170, and closing sends both back to 0.
		rightDoor.localEulerAnglesToGo = new Vector3(0, 0, -170);
		leftDoor.localEulerAnglesToGo = new Vector3(0, 0, 170);
	}

	public void CloseDoors(){
		rightDoor.enabled = true;
		leftDoor.enabled = true;
		rightDoor.localEulerAnglesToGo = new Vector3(0, 0, 0);
		leftDoor.localEulerAnglesToGo = new Vector3(0, 0, 0);
	}
}
