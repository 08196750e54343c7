/*
 * Moves localScale toward scaleToGo on each physics step, snaps it exactly once it is within
 * seuil, and calls the callback once per completed rescale.
 */
using UnityEngine;

public class SmoothRescale : MonoBehaviour {

	public delegate void SmoothRescaleCallback(SmoothRescale caller);

	private bool animated = false;
	
	public float speed = 0.01f;
	public Vector3 scaleToGo = Vector3.one;
	public float seuil = 0.01f;
	
	public bool useAnimationCurve;
	public AnimationCurve animationCurve;
	private float value;
	public float animationDuration = 1;
	
	private Vector3 _initScale;
	
	public SmoothRescaleCallback callbackOnRescaleFinished;

	// Use this for initialization
	void Start () {
		
		_initScale = transform.localScale;
		
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		
		if (Vector3.Distance(scaleToGo,transform.localScale) > seuil) {

			// animated makes the callback fire once after a real rescale, not on every step while
			// the scale is already at rest.
			animated = true;

			if (!useAnimationCurve) {
				
				// value keeps growing and the Lerp starts from the current scale, so each step
				// speeds up: with speed 0.01, step n covers 0.01·n of the remaining distance.
				value += speed;
				transform.localScale = Vector3.Lerp (transform.localScale, scaleToGo, value);
				
			} else {
				
				value += Time.fixedDeltaTime;
				// The curve is sampled in elapsed seconds over animationDuration, starting from
				// the scale saved in Start or at the end of the last rescale.
				transform.localScale = Vector3.Lerp(_initScale,scaleToGo,animationCurve.Evaluate(value / animationDuration));
				
			}
			
		} else {

			transform.localScale = scaleToGo;

			// value and _initScale are reset once the target is reached, with or without a callback.
			if (animated) {

				animated = false;
				if (callbackOnRescaleFinished != null)
					callbackOnRescaleFinished(this);
				value = 0;
				_initScale = transform.localScale;
			}


		}
	}
}
