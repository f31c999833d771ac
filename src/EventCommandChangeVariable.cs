/*
 * Applies Set, Add, Sub, Mul, Div or Mod to a range of int variables. The variables are global or
 * the event's local ones. SetCommandData loads the range, the operation and the operand. At Start,
 * DoChange resolves the operand to a single number and passes it with the range start to end to
 * the matching Variables method. The command finishes at once.
 */
using System;

using UnityEngine;

public class EventCommandChangeVariable : EventCommand {

	public enum Operation {
		Set,
		Add,
		Sub,
		Mul,
		Div,
		Mod,
	}

	/// <summary>
	/// Member, Enemy and Character have no case in DoChange, so they yield 0.
	/// </summary>
	public enum Operand {
		Constant,			// 定数
		Variable,			// 変数
		Random,				// 乱数
		Item,				// アイテム
		Member,
		Enemy,				// 敵
		Character, 			// キャラクター
		GameData,			// ゲームデータ
	}

	public bool global;
	public int value;
	public Operation operation;
	public Operand operand; // オペランド
	public int subOperand;
	public int start;
	public int end;
	public int randomMin;
	public int randomMax;

	public int itemID;

	public int gameDataType;

	public EventCommandChangeVariable() {
	}

	public override void SetCommandData(EventCommandData data) {
		this.data = data;

		// 変更する変数のin/exd 
		this.start = (int)data.intParameters[0];
		this.end = (int)data.intParameters[1];
		this.operation = (Operation)data.intParameters[2];

		this.operand = (Operand)data.intParameters[3];
		this.value = (int)data.intParameters[4];
		// The fifth int means something different for each operand, so it is copied into every
		// field that might need it.
		this.itemID = (int)data.intParameters[4];
		this.randomMin = (int)data.intParameters[4];
		this.gameDataType = (int)data.intParameters[4];
		// The sixth int is optional. randomMax adds 1 because the int form of
		// UnityEngine.Random.Range excludes its maximum: min 1 and parameter 6 give Range(1, 7),
		// so 1 to 6.
		if (data.intParameters.Count > 5) {
			this.subOperand = (int)data.intParameters[5];
			this.randomMax = (int)data.intParameters[5] + 1;
		}
		
		this.global = data.global;
	}
	
	public override void Start() {
		this.isEnded = true;

		this.DoChange();
	}
	
	public override void Update() {}

	private void DoChange() {
		Variables variables = null;
		// Global and local variables are two separate sets, and the choice comes from the command
		// data.
		if (this.global == true) {
			variables = GameManager.instance.gameData.globalVariables;
		} else {
			variables = this.eventObject.localVariables;
		}
		
		int operationValue = 0;
		switch (this.operand) {
			case Operand.Constant:
				operationValue = this.value;
				break;
			case Operand.Variable:
				// The value indexes into the same set that is being changed.
				operationValue = variables.intVariables[this.value];
				break;
			case Operand.Random:
				operationValue = UnityEngine.Random.Range(this.randomMin, this.randomMax);
				break;
			case Operand.Item:
				operationValue = ItemManager.instance.itemInventory.Count(this.itemID);
				break;
			case Operand.GameData:
				// Only gold (type 2) yields a value; every other type leaves 0.
				switch (gameDataType) {
					case 0: // 総プレイ時間
						break;
					case 1: // 歩数
						break;
					case 2: // ゴールド
						operationValue = ItemManager.instance.itemInventory.gold;
						break;
					case 3: // Xのｘ座標
						break;
					case 4: // Xのｙ座標
						break;
					case 5: // プレイヤーの向き
						break;
					case 8: // 総獲得XP
						break;
				}
				break;
		}

		// Only variables between start and end are changed; the Variables methods decide whether
		// end is included.
		switch (this.operation) {
			case EventCommandChangeVariable.Operation.Set:
				variables.SetVariables(operationValue, this.start, this.end);
				break;
			case EventCommandChangeVariable.Operation.Add:
				variables.AddVariables(operationValue, this.start, this.end);
				break;
			case EventCommandChangeVariable.Operation.Sub:
				variables.SubVariables(operationValue, this.start, this.end);
				break;
			case EventCommandChangeVariable.Operation.Mul:
				variables.MulVariables(operationValue, this.start, this.end);
				break;
			case EventCommandChangeVariable.Operation.Div:
				variables.DivVariables(operationValue, this.start, this.end);
				break;
			case EventCommandChangeVariable.Operation.Mod:
				variables.ModVariables(operationValue, this.start, this.end);
				break;
		}
	}
	
}
