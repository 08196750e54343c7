/*
 * Plays a timed scene when the object starts. Start launches every step as its own coroutine at
 * the same moment, so each TIME_ value is a delay counted from Start, not from the step before it.
 * The steps open the doors and move and grow the goMapMonde sphere. They then play a video on
 * goVideoQuad with subtitles and send copies of the generation_logos logos into orbit around the
 * sphere. SpawnLogosOnSphere then takes the logos over, before the scene hides the video, sends
 * the sphere away, closes the doors and switches the scene objects off. _arrayOfLogos is filled by
 * the orbit coroutine and read by the dispersion coroutine, and StopVideo is shared by the video
 * step and OnDisable.
 */
using UnityEngine;
using System.Collections;

public class ZenmevexAnimationVideo : MonoBehaviour {

	// references 
	public MediaPlayerCtrl mediaPlayerCtrl;
	public BoxDoors boxDoors ;
	public GameObject goMapMonde;
	public GameObject goVideoQuad;
	public GameObject goMotEnvie;
	public GameObject goMotFierte;
	public GameObject goMotEnergie;
	public GameObject goFlare;
	public GameObject goMask;
	public GameObject goFond;
	public AudioSource audioSource;

	// attributes
	[HideInInspector] // do not show in InspectorWindow
	public GameObject[] logos;

	/// <summary>
	/// Spawned logo instances, indexed like logos; an entry stays null until
	/// AppearanceLogoSatellite creates it.
	/// </summary>
	private GameObject[] _arrayOfLogos;

	public float MAX_SCALE_SPHERE = 1.75f;
	/// <summary>
	/// Used as a world X offset from this object, so a negative value places the sphere's target
	/// along world -X.
	/// </summary>
	public float MAX_DISTANCE_SPHERE_FROM_AFFICHE = -0.9f;
	public float RAYON_LOGO_AROUND_SPHERE = 0.8f;
	public float HEIGHT_LOGO_AROUND_SPHERE = -0.1f;

	/// <summary>
	/// Timeline with the defaults: doors at 0.5 s, video at 3 s, logos at 6 s, dispersion and video
	/// end at 10 s, sphere leaves and doors close at 11 s, words from 20 s.
	/// </summary>
	public float TIME_BEFORE_OPEN_DOORS = 0.5f;
	public float TIME_BEFORE_PLAY_SOUND_ARRIVAL = 1.0f;
	public float TIME_BEFORE_SPHERE_TRANSLATION = 1.0f;
	public float TIME_BEFORE_SPHERE_RESCALE = 1.5f;
	public float TIME_BEFORE_SATELLITE_VIDEO_APPEARANCE = 3.0f;
	public float TIME_BETWEEN_VIDEO_APPEARANCE = 0.1f;
	public float TIME_BEFORE_WORDS_APPEARANCE = 20.0f;
	public float TIME_BEFORE_WORDS_DISAPPEAR = 22.0f;
	public float TIME_BEFORE_LOGOS_APPEARANCE = 6.0f;
	public float TIME_BEFORE_LOGOS_DISPERSION = 10.0f;
	public float TIME_BEFORE_VIDEOS_DISAPPEAR = 10.0f;
	public float TIME_BEFORE_SPHERE_LEAVE = 11.0f;
	public float TIME_BEFORE_CLOSE_DOORS = 11.0f;
	public float TIME_BEFORE_DESACTIVATE_FLARE_AND_MASK = 10.0f;

	// Use this for initialization
	void Start () {

		Debug.Log ("zenmevex animation video Start");

		mediaPlayerCtrl = FindObjectOfType<MediaPlayerCtrl> ();
		// The player's target array is replaced by one entry, so the video draws only on
		// goVideoQuad.
		mediaPlayerCtrl.m_TargetMaterial = new GameObject[1];
		mediaPlayerCtrl.m_TargetMaterial [0] = goVideoQuad;

		generation_logos gl = FindObjectOfType<generation_logos> ();
		logos = gl.GetLogos ();

		// Sized to match logos so each spawned copy keeps the index of its source.
		_arrayOfLogos = new GameObject[logos.Length];

		ZenmevexTrackableEventHandler zenmevexTrackableEventHandler = GetComponentInParent<ZenmevexTrackableEventHandler> ();

		// The doors take textureAffiche from the ZenmevexTrackableEventHandler found on a parent,
		// which must exist.
		boxDoors.texture = zenmevexTrackableEventHandler.textureAffiche;

		// Negating the Y scale flips the quad vertically.
		goVideoQuad.transform.localScale = new Vector3 (goVideoQuad.transform.localScale.x, goVideoQuad.transform.localScale.y * -1f, goVideoQuad.transform.localScale.z);

		// start coroutines

		StartCoroutine ("OpenDoorsCoroutine");
		// Only this coroutine takes an argument; the string form of StartCoroutine passes one
		// value to it.
		StartCoroutine ("PlaySoundDelayCoroutine", TIME_BEFORE_PLAY_SOUND_ARRIVAL);
		StartCoroutine ("SphereTranslationCoroutine");
		StartCoroutine ("SphereRescaleCoroutine");
		StartCoroutine ("LaunchVideoCoroutine");
		StartCoroutine ("AppearanceLogoSatellite");
		StartCoroutine ("LogosDispersionCoroutine");
		StartCoroutine ("VideoDisappearCoroutine");
		StartCoroutine ("SphereLeavingCoroutine");
		StartCoroutine ("CloseDoorsCoroutine");
		StartCoroutine ("ShowWordsCoroutine");
		StartCoroutine ("HideWordsCoroutine");
		StartCoroutine ("DesactivateFlareAndMaskCoroutine");
	}

	/// <summary>
	/// Whenever this component is disabled, playback stops and the subtitle text and background are
	/// cleared.
	/// </summary>
	void OnDisable() {
		
		Debug.Log ("ZenmevexAnimationVideo - OnDisable");
		StopVideo ();

	}

	IEnumerator OpenDoorsCoroutine () {
		yield return new WaitForSeconds(TIME_BEFORE_OPEN_DOORS);
		boxDoors.OpenDoors ();
	}

	IEnumerator PlaySoundDelayCoroutine( float seconds ) {
		yield return new WaitForSeconds(seconds);
		audioSource.Play ();
	}

	IEnumerator SphereTranslationCoroutine () {
		yield return new WaitForSeconds(TIME_BEFORE_SPHERE_TRANSLATION);
		TranslationAnimationObject tao = goMapMonde.GetComponent<TranslationAnimationObject>();
		tao.enabled = true;
		// positionToGo is compared with the world position, so the target is offset from this object.
		tao.positionToGo = transform.position + Vector3.right * MAX_DISTANCE_SPHERE_FROM_AFFICHE;

	}

	IEnumerator SphereRescaleCoroutine () {
		yield return new WaitForSeconds(TIME_BEFORE_SPHERE_RESCALE);
		SmoothRescale sr = goMapMonde.GetComponent<SmoothRescale> ();
		sr.enabled = true;
		// MAX_SCALE_SPHERE is applied uniformly on all three axes.
		sr.scaleToGo =  Vector3.one * MAX_SCALE_SPHERE;
        

	}

	IEnumerator LaunchVideoCoroutine() {
		yield return new WaitForSeconds (TIME_BEFORE_SATELLITE_VIDEO_APPEARANCE);

		goVideoQuad.SetActive (true);

		GameObjectUtils.ShowRenderersOfGameObject(goVideoQuad, false, true);

		mediaPlayerCtrl.Load (mediaPlayerCtrl.m_strFileName);
		mediaPlayerCtrl.m_bAutoPlay = true; // to play automatically

		// Polls every 0.1 s until playback is reported; if the player never reaches PLAYING, the
		// subtitles never start and the renderers stay as set above.
		while (mediaPlayerCtrl.GetCurrentState () != MediaPlayerCtrl.MEDIAPLAYER_STATE.PLAYING) {

			yield return new WaitForSeconds(0.1f);

		}

		yield return new WaitForSeconds(TIME_BETWEEN_VIDEO_APPEARANCE);

		DialogueManager.Instance.BeginDialogue (mediaPlayerCtrl, Resources.Load("Subtitles") as TextAsset, "srt");
		DialogueManager.Instance.imgBackgroundSubtitle.gameObject.SetActive (true); // active background black image

		GameObjectUtils.ShowRenderersOfGameObject(goVideoQuad, true, false);
			
	}

	IEnumerator ShowWordsCoroutine() {
		yield return new WaitForSeconds(TIME_BEFORE_WORDS_APPEARANCE);
		// With the defaults, the words appear at 20 s, 20.5 s and 21.5 s, staggered by this
		// coroutine alone.
		goMotEnvie.SetActive (true);
		yield return new WaitForSeconds(0.5f);
		goMotEnergie.SetActive (true);
		yield return new WaitForSeconds(1f);
		goMotFierte.SetActive (true);
	}

	IEnumerator HideWordsCoroutine() {
		yield return new WaitForSeconds(TIME_BEFORE_WORDS_DISAPPEAR);
		// Shrinking starts at 22 s in the same order, 0.5 s apart, and all three words are
		// deactivated 1 s after the last shrink.
		goMotEnvie.GetComponentInChildren<mask> ().Shrink ();
		yield return new WaitForSeconds(0.5f);
		goMotEnergie.GetComponentInChildren<mask> ().Shrink ();
		yield return new WaitForSeconds(0.5f);
		goMotFierte.GetComponentInChildren<mask> ().Shrink ();

		yield return new WaitForSeconds(1f);
		goMotEnergie.SetActive (false);
		goMotEnvie.SetActive (false);
		goMotFierte.SetActive (false);
	}

	IEnumerator AppearanceLogoSatellite () {

		yield return new WaitForSeconds(TIME_BEFORE_LOGOS_APPEARANCE);

		int count = logos.Length;
		// Orbit angle at which the next logo spawns: with 6 logos, 59 degrees, about 1.2 s at
		// speed 50.
		float angleBetweenLogos = 360f / count - 1f ;
		float heightLogo = HEIGHT_LOGO_AROUND_SPHERE;

		for (int i = 0; i < count; i++) {

			GameObject newLogo = Instantiate (logos [i]);
			// Passing true keeps the clone's world position when it is parented to this object.
			newLogo.transform.SetParent (transform, true);

			MoveAroundEllipticTrajectory maet = newLogo.AddComponent<MoveAroundEllipticTrajectory> ();
			// The centre is copied once, so the orbit does not follow the sphere if it moves
			// later; height is then used as the absolute world Y of the orbit.
			maet.ellipseCenter = goMapMonde.transform.position + Vector3.up * heightLogo;
		
			maet.z_axis = RAYON_LOGO_AROUND_SPHERE;
			maet.x_axis = RAYON_LOGO_AROUND_SPHERE;
			maet.speed = 50f;
			maet.loop = true;
			maet.lookAtCenter = true;
			// This evaluates to 0 for every logo, so the spacing between logos comes only from the
			// spawn delay below.
			maet.initialAngle = 0.0f + 0 * 360 / count;
			maet.finalAngle = 360;
			maet.height = heightLogo;

			_arrayOfLogos [i] = newLogo;
            newLogo.SetActive(true);
	
			// Waits until the new logo passes the threshold; i % 2 adds one degree on odd indices,
			// so with 6 logos the thresholds alternate between 59 and 60.
			while ( maet.angle <= angleBetweenLogos + i % 2 ) 
			{
				yield return null;

			}

		}
	}

	IEnumerator LogosDispersionCoroutine () {

		yield return new WaitForSeconds(TIME_BEFORE_LOGOS_DISPERSION);

		SpawnLogosOnSphere slos = goMapMonde.GetComponent<SpawnLogosOnSphere>();
		slos.SetLogosPrefabs (logos);
		slos.enabled = true;

		// Logos not yet spawned by now are still null and are skipped; removing the orbit of the
		// last one spawned also stops the spawning, which waits for that orbit to advance.
		int count = _arrayOfLogos.Length;

		for (int i = 0; i < count; i++) {

			GameObject logo = _arrayOfLogos [i];
			if (logo == null) continue;
	
			Destroy (logo.GetComponent<MoveAroundEllipticTrajectory> ());
			// Each logo's offset from the sphere centre becomes its start position, so it leaves
			// the orbit from where it is.
			slos.InitAnimationLogo (logo , logo.transform.position - goMapMonde.transform.position); // set start position at the logos actual position

		}

	}

	IEnumerator VideoDisappearCoroutine () {
		yield return new WaitForSeconds (TIME_BEFORE_VIDEOS_DISAPPEAR);
		goVideoQuad.SetActive (false);
		// StopVideo also runs in OnDisable, so the stop call and the subtitle clearing can happen
		// twice.
		StopVideo ();
	}

	IEnumerator SphereLeavingCoroutine () {
		yield return new WaitForSeconds ( TIME_BEFORE_SPHERE_LEAVE );
		TranslationAnimationObject tao = goMapMonde.GetComponent<TranslationAnimationObject>();
		tao.enabled = true;
		tao.positionToGo = transform.position + Vector3.right * 0.3f ;


		// A second SmoothRescale is added, while the first still has MAX_SCALE_SPHERE as its
		// target; both change the same localScale on each physics step.
		SmoothRescale sr = goMapMonde.AddComponent<SmoothRescale> ();
		sr.scaleToGo =  0.5f * Vector3.one;
		sr.animationDuration = 5f;

		// desactivate spawn of logos around sphere
		SpawnLogosOnSphere slos = goMapMonde.GetComponent<SpawnLogosOnSphere>();
		slos.enabled = false;


		// play sound effect
		audioSource.pitch = -2;
		// A negative pitch plays the clip backwards, so starting 0.2 s before the end plays its
		// last part in reverse.
		audioSource.time = audioSource.clip.length - 0.2f;
		Debug.Log ("audio source time = " + audioSource.time);
		Debug.Log ("audio source length = " + audioSource.clip.length);
		audioSource.Play();

	}

	IEnumerator CloseDoorsCoroutine () {
		yield return new WaitForSeconds ( TIME_BEFORE_CLOSE_DOORS );
		boxDoors.CloseDoors ();
	}

	IEnumerator DesactivateFlareAndMaskCoroutine () {
		yield return new WaitForSeconds ( TIME_BEFORE_DESACTIVATE_FLARE_AND_MASK );
		goFond.SetActive (false);
		goMask.SetActive (false);
		goFlare.SetActive (false);
		// Deactivating goMapMonde stops the updates of every component on it, including the
		// translation and rescales started above.
		goMapMonde.SetActive (false);
	}

	/// <summary>
	/// Needs mediaPlayerCtrl and DialogueManager.Instance to exist; it can be called more than
	/// once.
	/// </summary>
	private void StopVideo () {
		mediaPlayerCtrl.Stop ();
		DialogueManager.Instance.SetText (string.Empty);
		DialogueManager.Instance.imgBackgroundSubtitle.gameObject.SetActive (false); // disable background black image
	}

}
