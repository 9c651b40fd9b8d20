using UnityEngine;

public class AnimateUI : MonoBehaviour {
	/// <summary>
	/// Slides this object by amount over time, in real time so that it also moves while the game is
	/// paused.
	/// </summary>
	public void MoveBy(Vector2 amount, float time, iTween.EaseType easeType) {
		iTween.MoveBy(gameObject, iTween.Hash("amount", (Vector3)amount, "time", time, "easetype", easeType, "ignoretimescale", true));
	}
}
