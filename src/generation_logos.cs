using UnityEngine;

/// <summary>
/// Holds the logo prefabs of the scene; ZenmevexAnimationVideo takes them from here.
/// </summary>
public class generation_logos : MonoBehaviour {

	public GameObject[] logos;

	public GameObject[] GetLogos () {
		return logos;
	}
}
