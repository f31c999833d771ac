/*
 * Holds the EventObjects of one map and applies bulk operations to them: reset, page refresh,
 * activation, repositioning by ID, starting the first autorun event, and finding the event at a
 * tile.
 */
using UnityEngine;
using System.Collections.Generic;

//現在実体化されイベント

public class EventObjectList : MonoBehaviour {
	public List<EventObject> eventObjects; //現在開いているマップのイベントオブジェクトリスト

	void Start () {
	
	}
	
	void Update () {
	
	}

	//全てのイベントをリセットする
	public void AllReset() {
		eventObjects.ForEach((EventObject e) => {
			e.ResetObject();
		});
	}
	
	//全てのイベントを更新する
	public void AllRefresh() {
		eventObjects.ForEach((EventObject e) => {
			e.Refresh();
		});
	}

	//Activeをon-offにする
	public void AllSetActive(bool value) {
		eventObjects.ForEach((EventObject e) => {
			e.gameObject.SetActive(value);
		});
	}

	public void AllActivate() {
		AllSetActive(true);
	}

	public void AllDeactivate() {
		AllSetActive(false);
	}

	//色々なものを設定する
	public void SetEventPosition(int eventID, int x, int y) {
		// Moves only the first event with the ID; if none matches, nothing happens.
		foreach(EventObject eventObject in eventObjects) {
			if(eventObject.eventID == eventID) {
				eventObject.SetPosition(x, y);
				break;
			}
		}
	}

	public void SetEventPosition(EventPosition eventPosition) {
		foreach(EventObject eventObject in eventObjects) {
				if(eventObject.eventID == eventPosition.eventID) {
					eventObject.SetPosition(eventPosition.x, eventPosition.y);
				break;
			}
		}
	}

	//自動実行イベントを開始する
	public bool AutorunEvent() {
		// Walks the list in order and starts only the first Autorun event that has a page and is
		// not erased. It returns true so the caller knows an event began.
		foreach(EventObject eventObject in eventObjects) {
			if(eventObject.currentPageData == null) continue;
			if(eventObject.isEraseEvent) continue;
			if(eventObject.currentPageData.trigger == EventPageData.EventTrigger.Autorun) {
				EventManager.instance.StartEvent(eventObject);
				return true;
			}
		}
		return false;
	}

	//指定座標にあるイベントを取得
	public EventObject GetEventObject(int x, int y) {
		// Erased events, events without a page, and pages without commands cannot be hit. The
		// first event whose controller reports a touch at the tile wins.
		foreach(EventObject eventObject in eventObjects) {
			if(eventObject.isEraseEvent) continue;
			if(eventObject.currentPageData == null) continue;
			if(eventObject.currentPageData.isNullContents) continue;
			if(eventObject.controller.IsTouch(x, y)) return eventObject;
		}
		return null;
	}

	public EventObject GetEventObject(Position2D position) {
		return GetEventObject(position.x, position.y);
	}
}
