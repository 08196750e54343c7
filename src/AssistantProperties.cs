/*
 * Parses key=value lines, read from a file or given as one string, into a dictionary and answers
 * lookups by key. Both loaders send each line through the shared line parser, so a load must come
 * before any lookup.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class AssistantProperties {

	/// <summary>
	/// A key repeated across lines or loads makes Add throw.
	/// </summary>
	private Dictionary<String, String> _properties = new Dictionary<String, String>();
	
	///////////////////////////////////////////////////////////////////////////////
	// Public METHODS
	///////////////////////////////////////////////////////////////////////////////
	
	public AssistantProperties () {
		// Nothing to do.
	}
	
	public void Load(String filePath) {
		Debug.Log("[AssistantProperties - Load] filePath : " + filePath);
		
		if(!System.IO.File.Exists(filePath)) {
			throw new System.IO.FileLoadException(filePath);
		}
		
		foreach(string ligne in System.IO.File.ReadAllLines(filePath)) {
			_SetLigne(ligne);
		}
	}

	public void NetLoad(String text) {
		// A '\r' left by Windows line endings is removed by the parser's Trim.
		string[] lines = text.Split('\n');
		
		foreach(string l in lines) {
			_SetLigne(l);
		}
		
		foreach(var pair in _properties) {
			Debug.Log(pair.Key + " = " + pair.Value);
		}
	}
	
	public string GetPropertie(String propertyName) {
		if(_properties.ContainsKey(propertyName)) {
			return _properties[propertyName];
		}
		
		Debug.LogError("AssistantProperties - GetPropertie : " + propertyName + " does not exist in file.");
		// An unknown key is returned unchanged instead of null.
		return propertyName;
	}
	
	///////////////////////////////////////////////////////////////////////////////
	// Private METHODS
	///////////////////////////////////////////////////////////////////////////////
	
	private void _SetLigne(String line) {
		// Comment lines start with ';', '#' or an apostrophe.
		if (!String.IsNullOrEmpty(line)
			&& !line.StartsWith(";")
			&& !line.StartsWith("#")
			&& !line.StartsWith("'")
			&& line.Contains("=")) {
			
			// Only the first '=' splits the line: "a = b=c" gives key "a" and value "b=c".
			int valueStartPosition = line.IndexOf('=');
			
			string key = line.Substring(0, valueStartPosition).Trim();
			string value = line.Substring(valueStartPosition + 1).Trim();
			// Suppression de guillemets entourant potentiellement la valeur
			if((value.StartsWith("\"") && value.EndsWith("\"")) || (value.StartsWith("'") && value.EndsWith("'"))) {
				// One matching pair of quotes is dropped, so 'hi' becomes hi.
				value = value.Substring(1, value.Length - 2);
			}
			
			_properties.Add(key, value);
		}
	}
}
