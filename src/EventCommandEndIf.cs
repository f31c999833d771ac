/*
 * Marks the end of an if block. It does nothing and finishes at once.
 */
using System;

using UnityEngine;

[Serializable]
public class EventCommandEndIf : EventCommand {

	public EventCommandEndIf() {
	}
	
	public override void Start() {
		this.isEnded = true;
	}
	
	public override void Update() {}
}
