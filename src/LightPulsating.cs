/*
 * Fades the attached Light's intensity down to minIntensity and back up to maxIntensity without
 * end. A new random rate, in intensity units per second, is picked for each fall and each rise.
 */
using UnityEngine;
using System.Collections;

public class LightPulsating : MonoBehaviour {

	public float minTime = 0.1f, maxTime = 1.5f;
	public float minIntensity, maxIntensity = 1f;
	private Light targetLight;
	
	IEnumerator Start () {
		targetLight = GetComponent<Light>();
		while (true) {
			float fallRate = Random.Range(minTime, maxTime);
			// Each loop stops at the first step that reaches its bound, so intensity can overshoot
			// by up to one frame's change.
			while (targetLight.intensity > minIntensity) {
				targetLight.intensity -= Time.deltaTime * fallRate;
				yield return 0;
			}
			float riseRate = Random.Range(minTime, maxTime);
			while (targetLight.intensity < maxIntensity) {
				targetLight.intensity += Time.deltaTime * riseRate;
				yield return 0;
			}
		}
	}
}
