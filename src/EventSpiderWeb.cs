/*
 * For events whose data is named "spiderweb" or "bigspiderweb", custom event type 1 turns on self
 * switch 0 and type 2 turns on self switch 1. The current map's events are then refreshed so pages
 * re-evaluate. Other names and types are ignored. The handler is subscribed in Start.
 */
using UnityEngine;

public class EventSpiderWeb : MonoBehaviour {
	void Start () {
		EventManager.instance.OnCustomEvent += HandleOnCustomEvent;
	}

	void HandleOnCustomEvent(TileMapCharacterController controller, EventObject eventObject, int type) {
		if(eventObject.eventData.name == "spiderweb") {
			switch(type) {
			case 1:
				eventObject.SetSelfSwitches(true, 0, 0);
				EventManager.instance.RefreshEvents();
				break;
			case 2:
				eventObject.SetSelfSwitches(true, 1, 1);
				EventManager.instance.RefreshEvents();
				break;
			}
		}
		if(eventObject.eventData.name == "bigspiderweb") {
			switch(type) {
			case 1:
				eventObject.SetSelfSwitches(true, 0, 0);
				EventManager.instance.RefreshEvents();
				break;
			case 2:
				eventObject.SetSelfSwitches(true, 1, 1);
				EventManager.instance.RefreshEvents();
				break;
			}
		}
	}
}
