/*
 * Keeps the most recently awoken instance in a static field and plays its two clips as one-shots
 * through the AudioSource it takes from its own object in Awake.
 */
using UnityEngine;

public class AudioManager : MonoBehaviour {
	public static AudioManager Instance;
	public AudioClip pieceClick, finalCompletionCelebration;
	private AudioSource source;

	void Awake() {
		Instance = this;
		source = GetComponent<AudioSource>();
	}

	public void PlayPieceClick() {
		source.PlayOneShot(pieceClick);
	}
	public void PlayFinalCompletionCelebration() {
		source.PlayOneShot(finalCompletionCelebration);
	}
}
