using UnityEngine;
using System.Collections;

public static class CoroutineUtils {
	/// <summary>
	/// Waits on the real clock, which runs on while Time.timeScale is 0.
	/// </summary>
	public static IEnumerator WaitForRealSeconds(float time) {
		float start = Time.realtimeSinceStartup;
		while (Time.realtimeSinceStartup < start + time) {
			yield return null;
		}
	}
}
