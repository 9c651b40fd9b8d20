using UnityEngine;

public static class EventManager {

	/// <summary>
	/// Handles a touch: the object that reports it and what its ray hit.
	/// </summary>
	public delegate void TOUCH_EVENT_HANDLER(object sender, RaycastHit hit);
	public static event TOUCH_EVENT_HANDLER TOUCH_EVENT;
	
	/// ON TOUCH EVENT
	public static void ON_TOUCH_EVENT(object sender, RaycastHit hit)
	{
		// With no subscribers the event is null, so invoking it unchecked would throw.
		if (TOUCH_EVENT != null)
			TOUCH_EVENT(sender, hit);
	}

}
