/*
 * On enable, it shows the line, hides the word panel until Lines reveals it, and translates the
 * text using its GameObject name as the key.
 */
using UnityEngine;
using UnityEngine.UI;

public class mot : MonoBehaviour {
	public GameObject line;
	public GameObject motPanel;
	public Text text;

	void OnEnable(){
		line.SetActive (true);
		motPanel.SetActive (false);
		text.text = LanguageManager.instance.GetTraduction (text.name);
	}
}
