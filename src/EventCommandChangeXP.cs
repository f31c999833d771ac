/*
 * Gives the player XP, scaled by clear count and by the player's XP bonus.
 */
using UnityEngine;

public class EventCommandChangeXP : EventCommand {
	public int value;
	public int type;
	public bool levelupMessage;

	private int operation;
	private int operand;
	private int operandValue;
	private bool global;

	public EventCommandChangeXP() {
	}

	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		this.type = data.intParameters[0];
		this.levelupMessage	= (data.boolParameters[0] == true)? true : false;
		this.operation		= data.intParameters[1];
		this.operand 		= data.intParameters[2];
		this.operandValue 	= data.intParameters[3];

		this.global = data.global;

		this.value = EventInterpreter.OperateValue(this.operation, this.operand, this.operandValue, this.global);
	}
	
	public override void Start() {
		// Computed again at run time so that variable operands are current.
		this.value = EventInterpreter.OperateValue(this.operation, this.operand, this.operandValue, this.global);
		// Each clear adds five more multiples: 10 XP with clearExtraCount 1 gives 10 + 10 × 5 =
		// 60.
		if (this.operation == 0 && BattleManager.clearExtraCount > 0) {
			int extra = BattleManager.clearExtraCount * 5;
			this.value += this.value * extra;
		}
		// State is reinitialized first so that totalXPBonus is current before it is read.
		PlayerManager.instance.InitializeState();

		float result = PlayerManager.instance.playerState.totalXPBonus;
		// The bonus is a fraction added on top and truncated: 60 with a 0.5 bonus gives 60 + 30 =
		// 90.
		PlayerManager.instance.ChangeXP(this.value + (int)(this.value * result));
		isEnded = true;
	}
	
	public override void Update() {}
}
