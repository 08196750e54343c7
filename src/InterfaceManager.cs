/*
 * Opens two external web pages in the system browser when UI buttons are clicked.
 */
using UnityEngine;

public class InterfaceManager : MonoBehaviour {

	public void ClickBtnMarqueur(){
		Application.OpenURL("http://www.studio.example/markers/");
	}

	public void ClickBtnPrivacyPolicy(){
		Application.OpenURL("http://www.brand.example/fr/confidentialite");
	}
}
