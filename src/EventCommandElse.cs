/*
 * Marks an else block. It does nothing and finishes at once.
 */
using System;

using UnityEngine;

[Serializable]
public class EventCommandElse : EventCommand {


	public EventCommandElse() {
	}
	
	public override void Start() {
		this.isEnded = true;
	}
	
	public override void Update() {}
}
