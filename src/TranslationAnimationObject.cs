using UnityEngine;

/// <summary>
/// Moves the object toward positionToGo in physics steps, at a fixed step length or along
/// animationCurve over animationDuration, with optional Perlin noise.
/// </summary>
public class TranslationAnimationObject : MonoBehaviour {

	public delegate void CallbackOnPositionReached(TranslationAnimationObject caller);

	private Vector3 _noiseInitVector;
	private float _beginTime;
	private Vector3 _initPosition;
	private Vector3 _positionToGo;
	
	public float speed = 0.1f;
	public float animationDuration = 1;
	public Vector3 initPositionToGo;
	public AnimationCurve animationCurve;
	public float decelerateRandom = 20.0f;      // noise translation decelerate factor (the higher, the weakest the noise random)
	public float noiseFactor = 1.0f;            // randomNoise factor : the hieher the biggest random move
	public bool useAnimationCurve;
	public bool rdmNoise;
	public CallbackOnPositionReached callbackOnPositionReached;

	/// <summary>
	/// Setting the target restarts timing and the start point from the current position, so curve
	/// mode begins again at t = 0.
	/// </summary>
	public Vector3 positionToGo { 
		get { return _positionToGo;}
		set { _positionToGo = value;
				initPositionToGo = _positionToGo;  
				ReinitAnimationTranslation ();}
	}

	public void ReinitAnimationTranslation () {

		_noiseInitVector = new Vector3 (Random.value, Random.value, Random.value);
		_beginTime = Time.time;
		_initPosition = transform.position; // sets the initial position
		
	}

	// Use this for initialization
	void Start () {
		
		_positionToGo = initPositionToGo;
		ReinitAnimationTranslation ();
		
	}
	
	// Update is called once per frame
	void FixedUpdate () 

	{
		// Once the target is snapped to, the distance is exactly zero, so the callback fires only
		// once per target.
		if ( Vector3.Distance(_positionToGo,transform.position) > 0.0f )
		{
			if (!useAnimationCurve) {
				
				Vector3 translation = _positionToGo - transform.position;

				// Moves speed units per step; the final step, shorter than speed, snaps to the
				// target.
				if (translation.magnitude > speed) {

					if ( rdmNoise ) {

						// if random noise
						if (decelerateRandom < 1e-05f)
						{
							decelerateRandom = 1e-05f;
						}

						// Normalized noise times noiseFactor is as long as the main direction when
						// noiseFactor is 1.
						transform.Translate ( (translation.normalized +  GetNoiseTranslation ().normalized  * noiseFactor) * speed, Space.World);

					} else {

						// add straight translation
						transform.Translate (translation.normalized * speed, Space.World);

					}

				} else {

					transform.position = _positionToGo;

					if (callbackOnPositionReached != null) {

						callbackOnPositionReached( this );

					}

				}
					
			} 
			       else {
				
				// t is seconds since the last reinit over animationDuration; this mode never calls
				// callbackOnPositionReached.
				float t = (Time.time - _beginTime)/animationDuration;

				if ( rdmNoise ) {

					transform.position = Vector3.Lerp(_initPosition,_positionToGo,animationCurve.Evaluate(t)); // performs linear interpolation to a position based on an animation curve
					// The noise is applied in local space and is overwritten by the next step's
					// Lerp, so it does not build up.
					transform.Translate( GetNoiseTranslation().normalized * noiseFactor * speed ) ;

				} else {

					transform.position = Vector3.Lerp(_initPosition,_positionToGo,animationCurve.Evaluate(t)); // performs linear interpolation to a position based on an animation curve
					
				}
				

			}
		}
	}

	/// <summary>
	/// Uses the same Perlin scheme as RandomMove.
	/// </summary>
	private Vector3 GetNoiseTranslation () {

		float pX = Mathf.PerlinNoise(Time.time / decelerateRandom, _noiseInitVector.x) - 0.5f;
        float pY = Mathf.PerlinNoise(_noiseInitVector.y, Time.time / decelerateRandom) - 0.5f;
        float pZ = Mathf.PerlinNoise(Time.time / decelerateRandom, _noiseInitVector.z) - 0.5f;

        return new Vector3 (pX, pY, pZ);

	}
	
}
