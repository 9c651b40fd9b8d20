/*
 * Zooms the main orthographic camera in response to EasyTouch pinch gestures, keeping its size
 * between minZoom and maxZoom. Handlers are attached in OnEnable and detached in OnDisable and
 * OnDestroy. Both pinch handlers return early while GlobalVars.isTouchingPiece is set or
 * GlobalVars.InteractionEnabled is false.
 */
using HedgehogTeam.EasyTouch;
using UnityEngine;

public class EasyZoom : MonoBehaviour
{
	float minZoom = 1f;       // Default: 1f (Keep above zero!)
	float maxZoom = 8f;       // Default: 8f

	
	void OnEnable()
	{
		EasyTouch.On_TouchStart2Fingers += On_TouchStart2Fingers;
		EasyTouch.On_PinchIn += On_PinchIn;
		EasyTouch.On_PinchOut += On_PinchOut;
		EasyTouch.On_PinchEnd += On_PinchEnd;

		EasyTouch.SetEnablePinch(true);

	}

	void OnDisable()
	{
		// Removing a handler that is not attached leaves a C# event unchanged, so running this
		// from both OnDisable and OnDestroy is harmless.
		UnsubscribeEvent();

	}

	void OnDestroy()
	{
		UnsubscribeEvent();

	}

	// Update is called once per frame
	void Update ()
	{
		
	}

	void UnsubscribeEvent()
	{
		EasyTouch.On_TouchStart2Fingers -= On_TouchStart2Fingers;
		EasyTouch.On_PinchIn -= On_PinchIn;
		EasyTouch.On_PinchOut -= On_PinchOut;
		EasyTouch.On_PinchEnd -= On_PinchEnd;
	}
	
	#region EasyTouch Events
	void On_TouchStart2Fingers(Gesture gesture)
	{
		if (GlobalVars.isTouchingPiece)
			return;
		// Pinch recognition is re-enabled at each two-finger start unless a piece is being
		// touched.
		EasyTouch.SetEnablePinch( true );
	}
	// In pinch
	void On_PinchIn(Gesture gesture)
	{
		if (GlobalVars.isTouchingPiece)
			return;

        if (GlobalVars.InteractionEnabled == false)
            return;

        // in pinch **********************************
		// Step scales with frame time and pinch distance, e.g. 0.02 × 20 × 0.15 = 0.06 units.
		float speed = Time.deltaTime * gesture.deltaPinch * 0.15f;

		float newZoom = Camera.main.orthographicSize;

		// Pinch-in adds the step, which enlarges the visible area; for example, 7.98 + 0.06 = 8.04
		// is clamped back to maxZoom 8.
		newZoom += speed;
		if(newZoom > maxZoom)
			newZoom = maxZoom;
		else if(newZoom < minZoom)
			newZoom = minZoom;

		Camera.main.orthographicSize = newZoom;
		print(newZoom);
	}
	// Out pinch
	void On_PinchOut(Gesture gesture)
	{
		if (GlobalVars.isTouchingPiece)
			return;

        if (GlobalVars.InteractionEnabled == false)
            return;

        // out pinch *********************************
		float speed = Time.deltaTime * gesture.deltaPinch * 0.15f;

		float newZoom = Camera.main.orthographicSize;

		// Pinch-out subtracts the step; for example, 1.03 − 0.06 = 0.97 is clamped up to minZoom
		// 1.
		newZoom -= speed;
		if(newZoom > maxZoom)
			newZoom = maxZoom;
		else if(newZoom < minZoom)
			newZoom = minZoom;

		Camera.main.orthographicSize = newZoom;
	}
	// Pinch end
	void On_PinchEnd(Gesture gesture)
	{

	}
	#endregion
}
