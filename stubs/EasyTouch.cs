// Small working replacement for the EasyTouch package's two-finger pinch: the host hands it the
// fingers' screen positions each frame, and it raises the pinch events the game subscribes to.
using System;
using UnityEngine;

namespace HedgehogTeam.EasyTouch {
	public class Gesture {
		public float deltaPinch;
	}

	public class EasyTouch {
		public static event Action<Gesture> On_TouchStart2Fingers, On_PinchIn, On_PinchOut, On_PinchEnd;
		static bool pinchEnabled;
		static float lastDistance = -1;

		public static void SetEnablePinch(bool enable) => pinchEnabled = enable;

		// Two fingers put down raise On_TouchStart2Fingers; moved closer or farther, a pinch in or out
		// with deltaPinch the change of their distance in pixels; lifted (fewer than two), On_PinchEnd.
		public static void Touch(params Vector2[] fingers) {
			if (fingers.Length < 2) {
				if (lastDistance >= 0) On_PinchEnd?.Invoke(new Gesture());
				lastDistance = -1;
				return;
			}
			float distance = new Vector3(fingers[0].x - fingers[1].x, fingers[0].y - fingers[1].y, 0).magnitude;
			if (lastDistance < 0) On_TouchStart2Fingers?.Invoke(new Gesture());
			else if (pinchEnabled && distance != lastDistance)
				(distance < lastDistance ? On_PinchIn : On_PinchOut)?.Invoke(new Gesture { deltaPinch = Math.Abs(distance - lastDistance) });
			lastDistance = distance;
		}
	}
}
