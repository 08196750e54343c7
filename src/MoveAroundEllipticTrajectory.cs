using UnityEngine;

/// <summary>
/// Moves the object each physics step around a horizontal ellipse at a fixed height, optionally
/// stopping at finalAngle.
/// </summary>
public class MoveAroundEllipticTrajectory : MonoBehaviour {

	public delegate void CallbackWhenFinished ();

	public bool loop = true;
	public float finalAngle = 360;

	// ellipse's parameters

	public float z_axis;
	public float x_axis;

	public Transform transformCenter;
	public Vector3 ellipseCenter;

	public float height;

    public float speed;

    public bool lookAtCenter;
    public float initialAngle;
	public float angle;

	private float _initialAngle;

	private bool canMove = true;

	public CallbackWhenFinished onEndCallback;

	// Use this for initialization
	void Start () {
		_initialAngle = initialAngle;
		// initialAngle is read only here, so changing it after Start has no effect.
		angle = _initialAngle;
	}
	
	// Update is called once per frame
	void FixedUpdate () {
		// Once stopped, movement never resumes, because canMove is never set back to true.
		if (canMove) {
			if ( transformCenter != null ) {
				ellipseCenter = transformCenter.position;
			}

			// Angle is in degrees and speed is in degrees per second.
			angle += Time.deltaTime * speed;

            if (angle > 360)
            {
                angle = 0;
            }

			float x = ellipseCenter.x +  x_axis * Mathf.Cos (Mathf.Deg2Rad*angle);
			float z = ellipseCenter.z +  z_axis * Mathf.Sin (Mathf.Deg2Rad*angle);

			Vector3 lEllipsisePos = new Vector3 (x,height,z);

			transform.position = lEllipsisePos;

            // if lookAtCenter = true, make the object face the center

            if (lookAtCenter) 
            {
                transform.LookAt(ellipseCenter);
            }

			// if loop == false, stop when reaching the desired angle

			if (!loop) {
				// Stops within one step of finalAngle; a finalAngle well above 360 is never
				// reached because angle wraps to 0.
				if (Mathf.Abs (angle - finalAngle) < Time.deltaTime * speed) {
					canMove = false;

					if ( onEndCallback != null ) {
						onEndCallback();
					}
				} 
			}
		} 
	}
}
