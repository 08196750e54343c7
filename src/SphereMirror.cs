using UnityEngine;

public class SphereMirror : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// Flips the texture horizontally on this mesh: u 0.25 becomes 0.75, v is unchanged.
		Vector2[] uvs =transform.GetComponent<MeshFilter> ().mesh.uv;
		
		// Change U coords mapping from 0 -> 1 to 1 -> 0
		for (int i = 0; i < uvs.Length; i++)
			uvs[i] = new Vector2(1 - uvs[i].x, uvs[i].y);
		
		// Assign updated data back to the mesh
		transform.GetComponent<MeshFilter> ().mesh.uv = uvs;
	}
	
	// Update is called once per frame
	void Update () {

	}
}
