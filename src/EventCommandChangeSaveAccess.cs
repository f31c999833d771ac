/*
 * Turns saving on or off in the game data and finishes at once.
 */
using UnityEngine;

public class EventCommandChangeSaveAccess : EventCommand {
	
	public bool access;

	public EventCommandChangeSaveAccess(bool access) {
		this.access = access;
	}

	public override void Start() {
		GameManager.instance.gameData.saveAccess = this.access;
		this.isEnded = true;
	}
	
	public override void Update() {
	}
}
