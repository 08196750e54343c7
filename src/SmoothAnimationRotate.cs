/*
 * Each frame eases this object's local rotation toward the Euler angles in localEulerAnglesToGo,
 * then snaps onto them exactly once the remaining angle is small enough.
 */
using UnityEngine;

public class SmoothAnimationRotate : MonoBehaviour {
	
	public Vector3 localEulerAnglesToGo;

	[HideInInspector]
	public Quaternion localRotationToGo {
		get { return Quaternion.Euler (localEulerAnglesToGo); }
		set { localEulerAnglesToGo = value.eulerAngles;}
	}

	public float speedAnim = 1.0f;

	void Start () {
		localRotationToGo = Quaternion.Euler (localEulerAnglesToGo);
	}
	
	void Update () {

        float angleDecelerationFactor = speedAnim * Time.deltaTime;

		localRotationToGo = Quaternion.Euler (localEulerAnglesToGo);

		// One per-frame factor is both the Lerp fraction and the snap threshold in degrees: with
		// speedAnim 1 at 0.02 s per frame, each frame covers 2% of the remaining rotation, and it
		// snaps once less than 0.02 degrees are left.
		if (Quaternion.Angle(transform.localRotation, localRotationToGo) > angleDecelerationFactor) {
			transform.localRotation = Quaternion.Lerp(transform.localRotation,localRotationToGo, angleDecelerationFactor);
		} else {
			transform.localRotation = localRotationToGo;
		}
	}
}
