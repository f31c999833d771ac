/*
 * Closes a branch block. It does nothing and finishes at once.
 */
using System;

using UnityEngine;

[Serializable]
public class EventCommandBranchEnd : EventCommand {

	public EventCommandBranchEnd() {
	}

	public override void Start() {
		isEnded = true;
	}

	public override void Update() {
	}
}
