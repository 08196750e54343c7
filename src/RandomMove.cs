using UnityEngine;

/** 
 * RandomMove with Perlin Noise
 */

public class RandomMove : MonoBehaviour {
	
	private Vector3 noiseInitVector;
    public float speed = 0.1f;
    public float decelerateRandom = 20.0f;      // noise translation decelerate factor (the higher, the weakest the noise random)
    public float noiseFactor = 1.0f;            // randomNoise factor : the hieher the biggest random move


	void Start () {
		noiseInitVector = new Vector3 (Random.value, Random.value, Random.value);
	}
	
	void Update () {
        // Clamped so the divisions below never divide by zero.
        if (decelerateRandom < 1e-05f)
        {
            decelerateRandom = 1e-05f;
        }

        // Perlin samples are shifted by 0.5 so drift centres on zero; the random seed gives each
        // object its own path.
        float pX = Mathf.PerlinNoise(Time.time / decelerateRandom, noiseInitVector.x) - 0.5f;
        float pY = Mathf.PerlinNoise(noiseInitVector.y, Time.time / decelerateRandom) - 0.5f;
        float pZ = Mathf.PerlinNoise(Time.time / decelerateRandom, noiseInitVector.z) - 0.5f;

        Vector3 noise = new Vector3 (pX, pY, pZ);

        // The step is per frame and not scaled by deltaTime.
        transform.Translate(noise * noiseFactor * speed, Space.World);
	}
}
