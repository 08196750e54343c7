/*
 * Keeps one scene-wide instance that writes a string to an optional 3D text mesh and an optional
 * GUI text.
 */
using UnityEngine;

public class DebugText : MonoBehaviour {

	public TextMesh textMesh;
	public GUIText guiTextDebug;
	// Use this for initialization
	void Awake () {
		// A later copy removes only its own component, leaving the first as the instance.
		if(_instance != null && _instance != this) {
			Destroy(this);
		} else {
			_instance = this;
		}
	}

	public void Log(string text) {
		if(textMesh != null) {
			textMesh.text = text;
		}

		if(guiTextDebug != null) {
			guiTextDebug.text = text;
		}
	}

	#region Static av
	private static DebugText _instance;

	public static DebugText instance
	{
		get
		{
			if(_instance == null)
			{
				Debug.LogWarning("DebugText instance is null ! Please add it in your scene !");
			}
			return _instance;
		}
	}
	#endregion
}
