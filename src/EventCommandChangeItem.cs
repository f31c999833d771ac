/*
 * Adds or removes an item by its ID.
 */
using UnityEngine;

public class EventCommandChangeItem : EventCommand {
	
	public int itemID;
	public int value;
	
	public EventCommandChangeItem() {
	}

	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		this.itemID = (int)data.intParameters[0];
		// The amount is computed once here, reading variables for the current tile map, so later
		// changes to those variables are not seen.
		this.value = EventInterpreter.OperateValue(data.intParameters[1], data.intParameters[2], data.intParameters[3], data.global, TileMapManager.instance.currentTileMapIndex);
	}
	
	public override void Start() {
		GameManager.ChangeItem(this.itemID, this.value);
		isEnded = true;
	}
	
	public override void Update() {
	}
}
