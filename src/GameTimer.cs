/*
 * Measures elapsed puzzle time from scene start through a single static instance, and calls
 * UserData.SaveTime every two seconds of scaled time. Once Stop records a stop time, the elapsed
 * value stays frozen. SetCurrentTime resumes a saved elapsed time by moving the start time back.
 */
using UnityEngine;
using System.Collections;

public class GameTimer : MonoBehaviour {

	private float startTime;
	private float stopTime;

	public static GameTimer Instance;
	void Awake() {
		Instance = this;
	}
	
	IEnumerator Start () {
		startTime = Time.time;
		while (true) {
			yield return new WaitForSeconds(2f);
			UserData.SaveTime();
		}
	}

	public void Stop() {
		stopTime = Time.time;
	}

	public PuzzleTime CurrentTime() {
		PuzzleTime pt = new PuzzleTime();
		float endTime = stopTime == 0 ? Time.time : stopTime; // If stopTime was never set, use current time
		pt.SetTime((int)(endTime - startTime));
		return pt;
	}

	public float CurrentTimeAsFloat() {
		float endTime = stopTime == 0 ? Time.time : stopTime; // If stopTime was never set, use current time
		return endTime - startTime;
	}

	public void SetCurrentTime(float t) {
		// For example, restoring 90 seconds at Time.time 10 sets startTime to -80, so elapsed time
		// continues from 90.
		this.startTime = Time.time - t;
	}
}
public class PuzzleTime {
	public int hours, minutes, seconds;
	public void SetTime(int totalSeconds) {
		// Example: 3725 seconds gives 1 hour, with 125 left, then 2 minutes and 5 seconds.
		this.hours = totalSeconds / 3600;
		totalSeconds -= this.hours * 3600;

		this.minutes = totalSeconds / 60;
		totalSeconds -= this.minutes * 60;

		this.seconds = totalSeconds;
	}
}
