using System;
using System.Collections.Generic;

/// <summary>
/// A common event: a command list that any event can run with command "117" (its 1-based ID).
/// </summary>
[Serializable]
public class CommonEventData {
	public List<EventCommandData> list;

	//命令の中にセルフスイッチの操作があるか
	public bool isUsingSelfSwitches {
		get { return list.Exists((EventCommandData l) => l.isUsingSelfSwitches); }
	}

	public void Cast() {
		list.ForEach((EventCommandData l) => l.Cast());
	}
}
