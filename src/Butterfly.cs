/*
 * Holds one butterfly's starting pose and moves it away from an emitter, with each butterfly
 * starting later than the one before. The static properties are settings shared by every instance,
 * and ButterflyEngine copies them in before it calls Move each step. Move blends from the stored
 * start position toward a point pushed away from the emitter, with Perlin-noise drift added.
 */
using UnityEngine;
using System;

[Serializable]
public class Butterfly
{
	public Transform srt { get; set; }
	public Transform emitDirection { get; set; }
	public static float flyAwayPosFactor { get; set; }
	public static float flyAwayOffset { get; set; }

	public Vector3 PosOrigin { get; set; }
	public Quaternion RotOrigin { get; set; }

	public static float TotalAnimDelay {get; set;}
	#region TrackPosValue
	public float transitionPercentage {get; set;}


	public float id{ get; set; }

	public static float nbButterfly{ get; set; }
	public static AnimationCurve modulateTransition{ get; set; }

	#endregion

	public Butterfly (Transform Srt, Transform EmitDirection)
	{
		this.srt = Srt;
		this.PosOrigin = Srt.position;
		this.RotOrigin = Srt.rotation;
		this.emitDirection = EmitDirection;
		this.transitionPercentage = 0;

		// A random seed for each butterfly, so each one samples a different part of the noise and
		// drifts differently.
		NoiseIniVector = new Vector3 (UnityEngine.Random.value, UnityEngine.Random.value, UnityEngine.Random.value);

		AlreadyAnim = false;
	}

	public  Vector3 NoiseIniVector{ get; set; }
	public static float DecelerateRandom{ get; set; }

	 public static	float noiseFactor;

	public bool AlreadyAnim{get; set;}

	public void Move (float globalPercentage)
	{	
		// Staggered progress clamp01(-D/N*id + g*(D+1)). With D=1 and N=10, id 5 gives
		// clamp01(-0.5 + 2g), so it moves from g=0.25 to g=0.75. The last id still reaches 1 no
		// later than g=1.
		float pos = Mathf.Clamp01 ((-TotalAnimDelay / nbButterfly * id) + globalPercentage*(TotalAnimDelay+1));
		float result = modulateTransition.Evaluate (pos);

		if (pos > 0 && !AlreadyAnim) {

			AlreadyAnim = true;
		}

		// Dividing time by DecelerateRandom slows the drift. x stays in the noise's 0..1 range,
		// while y and z are shifted to about -0.5..0.5.
		float x = Mathf.PerlinNoise ((Time.time / DecelerateRandom), NoiseIniVector.x);
		float y = Mathf.PerlinNoise (NoiseIniVector.y, (Time.time / DecelerateRandom)) - 0.5f;
		float z = Mathf.PerlinNoise ((Time.time / DecelerateRandom), NoiseIniVector.z) - 0.5f;
		Vector3 RandomPos = new Vector3 (x, y, z);

		// The noise is part of the target, so it scales with pos: at pos 0 the butterfly sits
		// exactly at its origin, and at pos 1 it reaches the full offset.
		srt.position = Vector3.Lerp (PosOrigin, PosOrigin + ((PosOrigin - emitDirection.position).normalized * (flyAwayPosFactor + flyAwayOffset)) + RandomPos * noiseFactor, pos);
	}

	public void Reset(){
		AlreadyAnim = false;
	}
}
