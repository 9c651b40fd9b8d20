// Small working replacement for the iTween package: MoveTo and MoveBy slide an object's transform over
// time as a component on it, PutOnPath places one along a path, and iTweenPath names a path's nodes.
// Only the keys and the ease type that the game passes are known.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class iTween : MonoBehaviour {
	public enum EaseType { easeOutBounce }

	Vector3 from, to;
	float time, elapsed, done;
	EaseType? ease;
	bool ignoreTimeScale;
	string oncomplete;
	GameObject oncompletetarget;

	public static Hashtable Hash(params object[] args) {
		Hashtable table = new Hashtable();
		for (int i = 0; i < args.Length; i += 2) table[args[i]] = args[i + 1];
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) => Launch(target, args, (Vector3)args["position"]);
	public static void MoveBy(GameObject target, Hashtable args) => Launch(target, args, target.transform.position + (Vector3)args["amount"]);

	static void Launch(GameObject target, Hashtable args, Vector3 to) {
		iTween tween = target.AddComponent<iTween>();
		tween.from = target.transform.position;
		tween.to = to;
		tween.time = (float)args["time"];
		tween.ease = args["easetype"] as EaseType?;
		tween.ignoreTimeScale = args["ignoretimescale"] is true;
		tween.oncomplete = args["oncomplete"] as string;
		tween.oncompletetarget = args["oncompletetarget"] as GameObject ?? target;
	}

	void Update() {
		elapsed += ignoreTimeScale ? Time.unscaledDeltaTime : Time.deltaTime;
		// Moves by this frame's share, so that tweens running together add up.
		float t = Math.Min(elapsed / time, 1), eased = ease == EaseType.easeOutBounce ? Bounce(t) : t;
		transform.position += (to - from) * (eased - done);
		done = eased;
		if (elapsed < time) return;
		gameObject.components.Remove(this);
		if (oncomplete != null) oncompletetarget.SendMessage(oncomplete);
	}

	static float Bounce(float t) {
		if (t < 1 / 2.75f) return 7.5625f * t * t;
		if (t < 2 / 2.75f) return 7.5625f * (t -= 1.5f / 2.75f) * t + 0.75f;
		if (t < 2.5f / 2.75f) return 7.5625f * (t -= 2.25f / 2.75f) * t + 0.9375f;
		return 7.5625f * (t -= 2.625f / 2.75f) * t + 0.984375f;
	}

	// Places the target at that fraction of the path's length, through the nodes in turn.
	public static void PutOnPath(Transform target, Vector3[] path, float percent) {
		float along = 0;
		for (int i = 1; i < path.Length; i++) along += (path[i] - path[i - 1]).magnitude;
		along *= Math.Clamp(percent, 0, 1);
		for (int i = 1; i < path.Length; i++) {
			float segment = (path[i] - path[i - 1]).magnitude;
			if (along <= segment || i == path.Length - 1) {
				target.position = path[i - 1] + (path[i] - path[i - 1]) * (segment > 0 ? Math.Min(along / segment, 1) : 0);
				return;
			}
			along -= segment;
		}
	}
}

public class iTweenPath : MonoBehaviour {
	static readonly Dictionary<string, Vector3[]> paths = new Dictionary<string, Vector3[]>();
	public string pathName;
	public Vector3[] nodes;

	void OnEnable() => paths[pathName] = nodes;

	public static Vector3[] GetPath(string requestedName) => paths.TryGetValue(requestedName, out Vector3[] found) ? found : null;
}
