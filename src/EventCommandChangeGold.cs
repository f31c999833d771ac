/*
 * Changes the gold in the inventory and reports the change to GameManager.
 */
using UnityEngine;

public class EventCommandChangeGold : EventCommand {
	public int value;

	private int operation;
	private int operand;
	private int operandValue;
	private bool global;

	public EventCommandChangeGold() {
	}

	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		this.operation		= data.intParameters[0];
		this.operand 		= data.intParameters[1];
		this.operandValue 	= data.intParameters[2];

		this.global = data.global;

		this.value = EventInterpreter.OperateValue(this.operation, this.operand, this.operandValue, this.global);
	}
	
	public override void Start() {
		// Computed again here so that a variable operand is read at run time and not when the data
		// was loaded.
		this.value = EventInterpreter.OperateValue(this.operation, this.operand, this.operandValue, this.global);
		// Only for operation 0, one more multiple is added per clear: 100 gold with
		// clearExtraCount 2 becomes 100 + 200 = 300.
		if (this.operation == 0 && BattleManager.clearExtraCount > 0) {
			this.value += this.value * BattleManager.clearExtraCount;
		}

		ItemInventory.ChangeInfo info = ItemManager.instance.itemInventory.ChangeGold(this.value);
		GameManager.OnChangeInfo(info);
		isEnded = true;
	}
	
	public override void Update() {
	}
}
