using System;
using System.Collections.Generic;

/// <summary>
/// The events of one map; the map ID is the position of the map's file in the event list file.
/// </summary>
[Serializable]
public class EventDataList {
	public string name; //読み込んだファイル
	public int mapID;
	public List<EventData> eventData;

	//セルフスイッチを使うイベント
	public List<EventData> usingSelfSwitchesEventList {
		get { return eventData.FindAll((EventData e) => e.isUsingSelfSwitches); }
	}

	public void SetMapID(int mapID) {
		this.mapID = mapID;
		eventData.ForEach((EventData e) => e.mapID = mapID);
	}

	public void Cast() {
		eventData.ForEach((EventData e) => e.Cast());
	}
}
