/*
 * Switches the attached Light on and off forever, waiting a random time between minTime and
 * maxTime after each switch.
 */
using UnityEngine;
using System.Collections;

public class LightFlicker : MonoBehaviour {
	public float minTime = 0.1f, maxTime = 1.5f;
	private Light targetLight;

	IEnumerator Start () {
		targetLight = GetComponent<Light>();
		while (true) {
			targetLight.enabled = !targetLight.enabled;
			yield return new WaitForSeconds(Random.Range(minTime, maxTime));
		}
	}
}
