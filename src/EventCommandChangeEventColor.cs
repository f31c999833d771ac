/*
 * Tints the tk2dSprite of this event, the player, or another event on the current map found by ID,
 * depending on targetType, and finishes at once.
 */
using UnityEngine;

public class EventCommandChangeEventColor : EventCommand {

	public string targetType;
	public int eventID;
	public Color color;

	public EventCommandChangeEventColor(string targetType, Color color, int eventID) {
		this.targetType = targetType;
		this.color = color;
		this.eventID = eventID;
	}

	public override void Start() {
		this.isEnded = true;

		tk2dSprite spr = null;
		if (targetType == "Self") {
			spr = this.eventObject.GetComponentInChildren<tk2dSprite>();
		} else if (targetType == "Player") {
			spr = EventManager.instance.player.GetComponentInChildren<tk2dSprite>();
		} else if (targetType == "OtherEvent") {
			EventObject obj = EventManager.instance.GetCurrentMapEventObjectByID(eventID);
			if (null != obj) {
				spr = obj.GetComponentInChildren<tk2dSprite>();
			}
		}

		// An unknown targetType, a missing event or a missing sprite leaves every color unchanged.
		if (null == spr) {
			return;
		}
		spr.color = this.color;
	}

}
