/*
 * Changes the player's level.
 */
using UnityEngine;

public class EventCommandChangeLevel : EventCommand {

	public int value;
	public int type;
	public bool levelupMessage = false;

	public EventCommandChangeLevel() {
	}

	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		this.type = data.intParameters[0];
		// type and levelupMessage are stored, but Start uses only value.
		this.levelupMessage	= (data.boolParameters[0] == true)? true : false;
		this.value = EventInterpreter.OperateValue(data.intParameters[1], data.intParameters[2], data.intParameters[3], false);
	}
	
	public override void Start() {
		this.isEnded = true;
		PlayerManager.instance.ChangeLevel(this.value);
	}
	
	public override void Update() {}
}
