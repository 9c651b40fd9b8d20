// Stand-in for the engine's UI (UnityEngine.UI): an Image keeps its sprite, colour and faded alpha, a Text
// its string; nothing is drawn.
using System;
using System.Collections;

namespace UnityEngine.UI {
	public class Image : MonoBehaviour {
		public Sprite sprite;
		public Color color = new Color(1, 1, 1, 1);
		public CanvasRenderer canvasRenderer = new CanvasRenderer();

		public void CrossFadeAlpha(float alpha, float duration, bool ignoreTimeScale) => StartCoroutine(Fade(alpha, duration, ignoreTimeScale));

		IEnumerator Fade(float alpha, float duration, bool ignoreTimeScale) {
			float from = canvasRenderer.alpha;
			for (float t = 0; t < duration; ) {
				t += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
				canvasRenderer.SetAlpha(from + (alpha - from) * Math.Min(t / duration, 1));
				yield return null;
			}
		}
	}

	public class Text : MonoBehaviour {
		public string text;
	}
}
