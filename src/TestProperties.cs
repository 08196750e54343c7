/*
 * Loads properties from the testProperties resource, then logs each line of testKeys along with
 * the value found for it.
 */
using UnityEngine;
using System;

public class TestProperties : MonoBehaviour {
		
	private AssistantProperties _assistant;
	
	void Start () {
		_assistant = new AssistantProperties();

		TextAsset propertiesAsset = Resources.Load("testProperties") as TextAsset;
		_assistant.NetLoad(propertiesAsset.text);

		TextAsset keysAsset = Resources.Load("testKeys") as TextAsset;
		string[] keys = keysAsset.text.Split('\n');

		foreach(string key in keys) {
			Debug.Log("line : " + key);
			// Trim removes a trailing '\r' left by the split, and an unknown key logs an error and
			// echoes the key.
			Debug.Log("properties : " + _assistant.GetPropertie(key.Replace('\n', ' ').Trim()));
			Debug.Log("====================");
		}
	}
	
	void Update () {
		
	}
}
