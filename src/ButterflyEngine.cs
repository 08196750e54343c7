/*
 * Builds a Butterfly for each child of the root, sorts them by starting height and numbers them.
 * Then, each physics step, it copies the inspector settings into the statics that every Butterfly
 * shares and advances one global progress value that each butterfly turns into its own staggered
 * position.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class ButterflyEngine : MonoBehaviour
{
	public Transform ButterflysRoot;
	public Transform EmitterDirection;

	public List<Butterfly> AllButterFly = new List<Butterfly> ();

	public float DecelerateRandomPos = 10;
	public float NoiseFactor = 1;

	public float FlyPosFactor;
	public float FlyPosOffset;

	public float TransitionTime;

	public float FlyDelay;

	private float animGlobalPercentage;

	public AnimationCurve modulateTransition;

	void Awake ()
	{	
		foreach (Transform item in ButterflysRoot.transform) {
			
			Butterfly butterfly = new Butterfly (item, EmitterDirection);

			AllButterFly.Add (butterfly);
		}

		// On tri la liste de papillions par leur position en y
		AllButterFly = AllButterFly.OrderByDescending (butterfly => butterfly.PosOrigin.y).ToList();

		// Ids are assigned after the descending sort, so the highest butterfly gets id 0 and
		// leaves first, and the lowest leaves last.
		int cmp = 0;

		foreach (Butterfly item in AllButterFly) {

			item.id = cmp;
			cmp++;
		}
		animGlobalPercentage = 0;
	}

	/// <summary>
	/// Re-enabling replays the flight from the start. On the first enable this runs right after
	/// Awake.
	/// </summary>
	void OnEnable ()
	{
		foreach (Butterfly item in AllButterFly) {
			item.Reset ();
		}
		animGlobalPercentage = 0;
	}

	void FixedUpdate ()
	{	
		// The settings are rewritten every step, so inspector changes apply while the animation
		// plays.
		Butterfly.flyAwayOffset = FlyPosOffset;
		Butterfly.DecelerateRandom = DecelerateRandomPos;
		Butterfly.flyAwayPosFactor = FlyPosFactor;
		Butterfly.TotalAnimDelay = FlyDelay;
		Butterfly.nbButterfly = AllButterFly.Count;
		Butterfly.modulateTransition = modulateTransition;
		Butterfly.noiseFactor = NoiseFactor;

		// Progress goes from 0 to 1 over TransitionTime seconds; with a value of 4 it gains 0.25
		// per second. The clamp then holds every butterfly at its final position.
		animGlobalPercentage += (Time.deltaTime) / TransitionTime;
		animGlobalPercentage = Mathf.Clamp01 (animGlobalPercentage);

		foreach (Butterfly item in AllButterFly) {
		
			item.Move(animGlobalPercentage);
		}
	}
}
