using System;
using System.Collections.Generic;

/// <summary>
/// One event of a map as read from the map's event file: its ID, name, tile (x, y counted from the
/// top row as in the editor) and pages.
/// </summary>
[Serializable]
public class EventData {
	public int id;
	public string name;
	public int x;
	public int y;
	public List<EventPageData> pages;

	public int mapID; //EventDataList.SetMapIDで設定される

	//セーブキー
	public string globalID {
		get { return GameVariables.GetKey(mapID, id); }
	}

	//どれかのページがセルフスイッチを使うかどうか
	public bool isUsingSelfSwitches {
		get { return pages.Exists((EventPageData p) => p.isUsingSelfSwitches); }
	}

	//どれかのページがタグを持っているか
	public bool ContainsTag(string tag) {
		return pages.Exists((EventPageData p) => p.ContainsTag(tag));
	}

	//読み込んだ直後にページを調べる
	public void Cast() {
		pages.ForEach((EventPageData p) => p.Cast());
	}
}
