/*
 * Adds or removes a weapon item.
 */
using UnityEngine;

public class EventCommandChangeWeapons : EventCommand {
	
	public int itemID;
	public int value;
	public int extend = 1000;

	public EventCommandChangeWeapons() {
	}
	
	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		// Weapon IDs are offset by 1000, so parameter 3 becomes item 1003.
		this.itemID = (extend + (int)data.intParameters[0]);
		// The amount is fixed when the data is set, using local variables only.
		this.value = EventInterpreter.OperateValue(data.intParameters[1], data.intParameters[2], data.intParameters[3], false);
	}
	
	public override void Start() {
		GameManager.ChangeItem(this.itemID, this.value);
		isEnded = true;
	}
	
	public override void Update() {
	}
	
}
