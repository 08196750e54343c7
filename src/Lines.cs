/*
 * Animates a two-point LineRenderer from this object toward text_root. The end point travels first
 * and then the start point follows, so the line grows and then shrinks. Once the start point's
 * window ends, the line hides itself and shows MotPanel.
 */
using UnityEngine;

public class Lines : MonoBehaviour {
	public GameObject text_root;


	private float mixLerp;

	public float PositionEndTimeAppearStart;
	public float PositionEndTimeAppearEnd = 0.5f;
	public float PositionStartTimeAppearStart = 0.5f;
	public float PositionStartTimeAppearEnd = 1f;
	private float TimeElapse;
	public float mixStartLerp = 0;
	public float mixEndLerp = 0;

	public GameObject MotPanel;


	void OnEnable(){
		TimeElapse = 0;
		mixEndLerp = 0;
		// Both points collapse onto the object, so no line from a previous run shows on the first
		// frame.
		this.gameObject.GetComponent<LineRenderer>().SetPosition(0, this.gameObject.transform.position);
		this.gameObject.GetComponent<LineRenderer>().SetPosition(1, this.gameObject.transform.position);
	}

	// Update is called once per frame
	void Update () {
		TimeElapse += Time.deltaTime;

		// This fraction is not clamped, but Vector3.Lerp clamps it. With the defaults, the end
		// point arrives between 0 and 0.5 s and the start point between 0.5 and 1 s; at 0.75 s the
		// mix is 0.5.
		mixStartLerp = (TimeElapse - PositionStartTimeAppearStart) / (PositionStartTimeAppearEnd - PositionStartTimeAppearStart);

		Vector3 StartPositionLerp = Vector3.Lerp (this.gameObject.transform.position, text_root.transform.position, mixStartLerp);



		mixEndLerp = (TimeElapse - PositionEndTimeAppearStart) / (PositionEndTimeAppearEnd - PositionEndTimeAppearStart);

		Vector3 EndPositionLerp = Vector3.Lerp (this.gameObject.transform.position, text_root.transform.position, (mixEndLerp));

		this.gameObject.GetComponent<LineRenderer>().SetPosition(0, StartPositionLerp);
		this.gameObject.GetComponent<LineRenderer>().SetPosition(1, EndPositionLerp);

		// After the start window ends, control passes to the word panel. Deactivating stops this
		// Update, and OnEnable resets the timer for the next run.
		if (TimeElapse > PositionStartTimeAppearEnd) {
			MotPanel.SetActive (true);

			this.gameObject.SetActive (false);

			return;
		}
	}
}
