/*
 * Each frame, until the spawn cap is reached, picks a random direction, raycasts back onto the
 * MapMonde layer, samples the hit texture and may spawn a random logo prefab just past the hit
 * point. Each logo gets an outward translation whose noise ramps up over time and a rotation
 * switched on after a random delay, both run as coroutines on this component. Nothing spawns until
 * SetLogosPrefabs supplies prefabs.
 */
using UnityEngine;
using System.Collections;

public class SpawnLogosOnSphere : MonoBehaviour {

	public int nbSpawnMax;
	private GameObject[] _logosPrefabs;
	private int _nbSpawnCurrent;
	public int ratioSpawnNumerateur = 1;
	public int ratioSpawnDenominateur = 1;
	public float LOGO_SPEED_MIN = 0.05f;
	public float LOGO_SPEED_MAX = 0.2f;
	public float LOGO_DISTANCE_MIN = 0.3f;
	public float LOGO_DISTANCE_MAX = 1f;
	public float LOGO_NOISE_FACTOR = 1f;
	public float LOGO_DECELERATE_RANDOM = 10f;
	public float LOGO_ROTATION_SPEED_MIN = 40f;
	public float LOGO_ROTATION_SPEED_MAX = 100f;

	public void SetLogosPrefabs(GameObject[] logos) {
		_logosPrefabs = logos;
	}

	void Start () {
	}

	void Update () {
		if(_logosPrefabs == null || _nbSpawnCurrent >= nbSpawnMax) {
			return;
		}

		Vector3 origin = transform.position + Vector3.left * 0.25f;
		// The target lies in a 1 by 1 square 0.25 units left of this object, so directions lean
		// toward -X.
		Vector3 target = origin + new Vector3(0f, Random.Range(-0.5f, 0.5f), Random.Range(-0.5f, 0.5f));
		Vector3 direction = (target - transform.position).normalized;
		Debug.DrawLine(transform.position, direction, Color.green);

		RaycastHit hit;
		// The ray starts 1.5 units out along the direction and points back, covering 1.5 down to
		// -0.5 with its length of 2.
		Ray ray = new Ray(transform.position + direction * 1.5f, -direction);
		if(!Physics.Raycast(ray, out hit, 2f, 1 << LayerMask.NameToLayer("MapMonde")) || ratioSpawnDenominateur <= 0) {
			return;
		}

		// With numerator 1 and denominator 4, Random.Range(0, 4) gives 0 to 3 and only 0 passes, a
		// 25% chance.
		if(Random.Range(0, ratioSpawnDenominateur) >= ratioSpawnNumerateur) {
			return;
		}

		Vector2 uv = hit.textureCoord;
		Texture2D mapTexture = hit.transform.GetComponent<Renderer>().material.mainTexture as Texture2D;
		Color pixel = mapTexture.GetPixel((int)(uv.x * mapTexture.width), (int)(mapTexture.height * uv.y));

		// A pixel with any channel at 0.9 or above gets no logo.
		if(pixel.r < 0.9f && pixel.g < 0.9f && pixel.b < 0.9f && _logosPrefabs.Length > 0) {
			int prefabIndex = Random.Range(0, _logosPrefabs.Length);
			_nbSpawnCurrent++;

			GameObject logo = Instantiate<GameObject>(_logosPrefabs[prefabIndex]);
			logo.SetActive(true);
			logo.transform.SetParent(transform.parent, true);
			logo.transform.position = hit.point + direction * 0.1f;

			InitAnimationLogo(logo, direction);
		}
	}

	public void InitAnimationLogo(GameObject logo, Vector3 mainDirection) {
		TranslationAnimationObject translation = logo.AddComponent<TranslationAnimationObject>();
		translation.rdmNoise = true;
		translation.positionToGo = translation.transform.position + mainDirection.normalized * Random.Range(LOGO_DISTANCE_MIN, LOGO_DISTANCE_MAX);
		translation.speed = Random.Range(LOGO_SPEED_MIN, LOGO_SPEED_MAX);
		translation.decelerateRandom = LOGO_DECELERATE_RANDOM;
		StartCoroutine("ScrRandomNoiseDelayCoroutine", translation);

		ScrRotate rotate = logo.AddComponent<ScrRotate>();
		rotate.speed = Random.Range(LOGO_ROTATION_SPEED_MIN, LOGO_ROTATION_SPEED_MAX);
		rotate.rotationAxis = Vector3.up;
		rotate.localSpace = false;
		rotate.enabled = false;
		StartCoroutine("ScrRotateActivationDelayCoroutine", rotate);
	}

	private IEnumerator ScrRandomNoiseDelayCoroutine(TranslationAnimationObject tao) {
		float secondsToGoToMax = 2f;
		// The step is per second: each frame adds its share, so the noise reaches 1 in two seconds.
		float step = 1f / secondsToGoToMax;
		Debug.Log("step = " + step);

		tao.noiseFactor = 0f;
		// With the default factor 1 and a step of 0.5 per second, the ramp lasts about two
		// seconds.
		while(tao.noiseFactor <= LOGO_NOISE_FACTOR) {
			tao.noiseFactor += step * Time.deltaTime;
			yield return null;
		}
	}

	private IEnumerator ScrRotateActivationDelayCoroutine(ScrRotate scrRotate) {
		// Rotation begins 0 to 0.75 seconds after spawn, so logos do not spin in step.
		yield return new WaitForSeconds(Random.Range(0f, 0.75f));
		scrRotate.enabled = true;
	}
}
