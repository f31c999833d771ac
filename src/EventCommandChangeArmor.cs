/*
 * Adds or removes an armor item.
 */
using UnityEngine;

public class EventCommandChangeArmor : EventCommand {

	public int itemID;
	public int value;
	public int extend = 2000;
	
	public EventCommandChangeArmor() {
	}

	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		// Armor IDs are offset by 2000, so parameter 5 becomes item 2005.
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
