/*
 * Holds static flags and settings that other scripts read and set; SelectedDifficulty indexes
 * DifficultyFovs and NumPieces, so it must stay between 0 and 2.
 */
using UnityEngine;

public class GlobalVars : MonoBehaviour {
	public static bool InteractionEnabled = true;
	public static int SelectedDifficulty = 1;
	public static float[] DifficultyFovs = new float[] {
		3f, 3f, 3f
	};
	public static bool GameStarted = false;
	public static bool GameEnded = false;
	public static bool Paused = false;
	public static int[] NumPieces = new int[] {
		12, 48, 192
	};

	public static bool isTouchingPiece = false, isMovingCamera = false;

	public static void ShuffleArray<T>(T[] arr) {
		for (int i = arr.Length - 1; i > 0; i--) {
			// The int overload of Random.Range excludes its upper bound, so j runs from 0 to i-1
			// and each step swaps arr[i] with an earlier element.
			int j = Random.Range(0, i);
			T temp = arr[i];
			arr[i] = arr[j];
			arr[j] = temp;
		}
	}
}
