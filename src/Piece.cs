using UnityEngine;

public class Piece : MonoBehaviour {
	// Set on a piece that is about to join the finished picture.
	public bool toBeFinal;
}
