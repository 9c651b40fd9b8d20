using UnityEngine;

public class PieceContainer : MonoBehaviour {
	public static PieceContainer Instance;
	void Awake() {
		Instance = this;
	}

	/// <summary>
	/// Makes the container of one joined group of pieces, under this object.
	/// </summary>
	public GameObject CreateCompletedContainer() {
		GameObject container = new GameObject("CompletedContainer");
		container.transform.parent = this.transform;
		return container;
	}
}
