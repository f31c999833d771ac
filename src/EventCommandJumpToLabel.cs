/*
 * Jumps to the label named by the first string parameter. The command itself finishes at once.
 */
using System;

using UnityEngine;

[Serializable]
public class EventCommandJumpToLabel : EventCommand {
	public string labelName = string.Empty;
	
	public EventCommandJumpToLabel() {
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
