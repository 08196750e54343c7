/*
 * Scales this RectTransform's width and height together between two sizes over Duration seconds,
 * using a coroutine. Enabling the object resets the bounds to 0 and 2 and grows it.
 */
using UnityEngine;
using System.Collections;

public class mask : MonoBehaviour {
	public float minSize = 0f;
	public float maxSize = 2f;

	public float Duration = .5f;
	private float TimeElapse;
	public GameObject root;

	void OnEnable(){	
		minSize = 0f;
		maxSize = 2f;
		Grow ();
	}

	public void Grow() {
		TimeElapse = 0;
		StartCoroutine(scaleInTime(minSize, maxSize, Duration));
	}
	public void Shrink() {
		TimeElapse = 0;
		StartCoroutine(scaleInTime(maxSize, minSize, Duration));
	}


	/// <summary>
	/// On the last frame mix can pass 1, but Mathf.Lerp clamps it, so the final size is exactly
	/// SizeOut. With Duration 0.5 and frames of 0.1 s, the sizes go 0.4, 0.8 and so on up to 2.
	/// </summary>
	IEnumerator scaleInTime(float sizeIn, float SizeOut, float Duration)
	{
		
		while (TimeElapse < Duration) {
			TimeElapse += Time.deltaTime;
			float mix = TimeElapse / Duration;
			float size = Mathf.Lerp (sizeIn, SizeOut, mix);
			Vector2 SizeDelta = new Vector2 (size, size);
			this.gameObject.GetComponent<RectTransform> ().sizeDelta = SizeDelta;
			yield return null;
		}
	}
}
