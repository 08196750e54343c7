/*
 * Loads the controller's configured video on start, then sets its auto-play flag from a coroutine.
 */
using UnityEngine;
using System.Collections;

public class TestPlayVideo : MonoBehaviour {
	
	public MediaPlayerCtrl mediaPlayerCtrl;
	
	//=====================================

	void Start () {
		mediaPlayerCtrl.Load(mediaPlayerCtrl.m_strFileName);

		StartCoroutine("PlayVideoCoroutine");
	}

	private IEnumerator PlayVideoCoroutine() {
		mediaPlayerCtrl.m_bAutoPlay = true;

		yield return null;
	}
}
