/*
 * Shows or hides the characters through a flag in GameManager.
 */
using UnityEngine;

public class EventCommandChangeTransparency : EventCommand {

	public bool value = true;
	
	public EventCommandChangeTransparency() {
	}

	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		// Any nonzero first int makes the characters visible.
		this.value = (data.intParameters[0] == 0)? false : true;
	}
	
	public override void Start() {
		isEnded = true;
		GameManager.isCharacterVisible = this.value;
	}
	
	public override void Update() {
	}
	
}
