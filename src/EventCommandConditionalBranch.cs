using System;
using System.Collections.Generic;

using UnityEngine;

[Serializable]
public class EventCommandConditionalBranch : EventCommand {
	public int 		index;		// start, end的な物
	public int 		value;		// 配列のインデックスなのかconstなのか
	public string	operation;	// オペレーター = <= 等々
	public string	operand;	// オペラン 変数、スイッチ、等々

	// オペランド毎に必要な情報
	// if var 1 eqaul condition
	//
	// var 1 = condition.variableId
	// operation = condition.operation = "eq"; // 値の比較はオペレーター使って比較しな
	// operand = condition.operand = EventCondition.valueVariable;
	// value = condition.variableValue
	public List<EventCondition> conditions;

	public EventCommandConditionalBranch() {
	}

	public override void Start() {
		this.isEnded = true;
	}
	
	public override void Update() {
		
	}
}
