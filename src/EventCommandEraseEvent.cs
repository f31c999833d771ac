/*
 * Flags an event as erased, either this event or another one on the current map.
 */
using UnityEngine;

public class EventCommandEraseEvent : EventCommand {

	public int eventID;
	public string targetType = "Self";

	public EventCommandEraseEvent() {
	}

	/// <summary>
	/// Ignores the data, so targetType stays "Self" and eventID stays 0 unless the fields are set
	/// directly.
	/// </summary>
	public override void SetCommandData(EventCommandData data) {
	}
	
	public override void Start() {
		if (targetType == "Self") {
			eventObject.isEraseEvent = true;
		} else if (targetType == "OtherEvent") {
			EventObject obj = EventManager.instance.GetCurrentMapEventObjectByID(eventID);
			// A missing event is skipped, and the command still finishes.
			if (null != obj) {
				obj.isEraseEvent = true;
			}
		}
		
		isEnded = true;
	}
	
	public override void Update() {}
	
}
