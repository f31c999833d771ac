using System;

/// <summary>
/// Where a moving event of the current map stands, kept in the save data so that a load puts the
/// event back on that tile.
/// </summary>
[Serializable]
public class EventPosition {
	public int x;
	public int y;
	public int eventID;

	//セーブデータの読み込み用
	public EventPosition() {
	}

	public EventPosition(int x, int y, int eventID) {
		this.x = x;
		this.y = y;
		this.eventID = eventID;
	}
}
