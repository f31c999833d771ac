using System;

using UnityEngine;

/// <summary>
/// Marks a jump target by name. It does nothing and finishes at once.
/// </summary>
[Serializable]
public class EventCommandLabel : EventCommand {

	public string labelName = string.Empty;

	public EventCommandLabel() {
	}
	
	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		this.labelName = data.stringParameters[0];
	}

	public override void Start() {
		isEnded = true;
	}
	
	public override void Update() {}
}
