/*
 * Runtime instance of one map event. Its pages are looked up on each access from EventManager's
 * data by mapID and eventIndex. Its self switches and local variables are read from game data by
 * mapID and eventID. Refresh and ResetObject pick the active page and push its sprite, controller
 * and move route settings onto the attached components. StartEvent and EndEvent bracket a run:
 * movement stops while the event runs and resumes when it ends.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//現在実体化されているイベント

public class EventObject : MonoBehaviour {
	public int mapID = -1; //マップID
	public int eventID = -1; //イベントID
	public int eventIndex = -1; //イベントの管理下のインデックス
	public int x;
	public int y;
	public int width;
	public int height;
	public int currentPageIndex = -1;
	public string eventName;
	public EventPageData currentPageData;
	public bool isEnable = true;
	public bool isRunEvent = false;

	public TileMapCharacterController controller;
	public TileMapCharacterMove characterMove;
	public CharacterSprite characterSprite;
	
	private bool isNewPage;

	public bool isEraseEvent;

	//セーブキー生成
	public string globalID {
		get { return GameVariables.GetKey(mapID, eventID); }
	}
	
	//このオブジェクトが持っているページデータ
	public List<EventPageData> pages {
		get { return eventData.pages; }
	}
	public EventData eventData {
		// Both mapID and eventIndex must be set from their -1 defaults before any page or tag
		// access.
		get { return EventManager.instance.eventDataObject.eventDataList[mapID].eventData[eventIndex]; }
	}

	public bool ContainsTag(String tag) {
		return eventData.ContainsTag(tag);
	}

	//セルフスイッチの保存、取得
	public bool[] selfSwitches {
		get {
			GameVariables vf = GameManager.instance.gameData.variables;
			// Returns null, not an empty array, when game data holds no entry for this event.
			if(!vf.ContainsSelfSwitches(mapID, eventID)) return null;
			return vf.GetSelfSwitches(mapID, eventID);
		}
	}

	//ローカルな変数の取得
	public Variables localVariables {
		get {
			return GameManager.instance.gameData.variables.local[mapID];
		}
	}

	//イベント動作ありかどうか
	public bool isEventMove {
		// An event counts as moving if its page flags movement or its active move route has two or
		// more steps. A one-step route does not count.
		get {
			if(currentPageData == null) return false;
			if(currentPageData.isEventMove) return true;
			if(characterMove.move != null && characterMove.move.route != null && characterMove.move.route.list != null) {
				if(characterMove.move.route.list.Count >= 2) return true;
			}
			return false;
		}
	}

	//座標
	public Position2D position {
		get { return new Position2D(x, y); }
		set { SetPosition(value.x, value.y); }
	}

	void Start () {

	}
	
	public void SetPosition(int x, int y) {
		controller.SetPosition(x, y);
	}

	//ゲームオブジェクトの取得
	public TileMapCharacterController GetCharacter(int type) {
		return EventManager.instance.GetCharacter(type, this);
	}

	//表示するページの更新
	public void RefreshPageData() {
		List<EventPageData> pages = this.pages;
		// Scans from the last page down, so the highest-numbered page whose conditions pass wins.
		// If pages 0 and 2 both pass, page 2 is chosen. isNewPage is set only when the choice
		// differs from before, including a change to no page.
		for(int i = pages.Count - 1; i >= 0; i--) {
			if(pages[i].CheckConditions(this)) {
				if(pages[i] != currentPageData) isNewPage = true;
				currentPageData = pages[i];
				currentPageIndex = i;
				return;
			}
		}
		if(currentPageData != null) isNewPage = true; //前回参照ページがnullでなければ更新する
		currentPageData = null;
		currentPageIndex = -1;
	}
	
	//条件の更新と各種設定の反映
	public void Refresh() {
		// An erased event shows no sprite and keeps its page. isNewPage is cleared before
		// RefreshPageData so it reflects only this call.
		if(isEraseEvent) {
			characterSprite.SetEmptySprite();
			return;
		}
		isNewPage = false;

		RefreshPageData();
		if(currentPageData == null) {
			characterSprite.SetEmptySprite();
			// The GameObject name records ID, event name, page name and sprite name for
			// inspection.
			name = "ID:" + eventID + " [" + eventName + "] page[] sprite[]";
			return;
		}

		// Page settings are pushed only on a page change, so an unchanged page is not reapplied.
		if(isNewPage) {
			currentPageData.SetSprite(this);
			currentPageData.SetController(this);
			currentPageData.SetMoveRoute(this);
		}
		name = "ID:" + eventID + " [" + eventName + "] page[" + currentPageData.name + "] sprite[" + currentPageData.graphic.character_name + "]";
	}
	
	//各種設定の反映
	public void ResetObject() {
		// Unlike Refresh, this clears erasure and applies page settings even if the page is
		// unchanged. eventTouch is cleared first and stays false when no page qualifies.
		if(null != controller) controller.eventTouch = false;
		RefreshPageData();

		isEraseEvent = false;

		if(currentPageData != null) {
			currentPageData.SetSprite(this);
			currentPageData.SetController(this);
			currentPageData.SetMoveRoute(this);
		}
	}
	
	//イベントを開く
	public void StartEvent() {
		// Erased events cannot start. isRunEvent is set before the run starts, so SetMoveRoute
		// will not restart movement during it.
		if(isEraseEvent) return;
		isRunEvent = true;
		EventManager.instance.StartEvent(this);

		//イベント動作がある場合、移動を止める
		if(null != characterMove) characterMove.Stop ();
	}
	
	public void EndEvent() {
		//移動動作を再開する
		if(null != characterMove) characterMove.Play ();

		isRunEvent = false;
	}

	//セルフスイッチを操る
	public void SetSelfSwitch(bool value, int index) {
		GameManager.instance.gameData.variables.SetSelfSwitch(value, index, mapID, eventID);
	}

	//複数セルフスイッチ操作
	public void SetSelfSwitches(bool value, int start, int end) {
		GameManager.instance.gameData.variables.SetSelfSwitches(value, start, end, mapID, eventID);
	}

	public void CallEvent(TileMapCharacterController caller) {
		// An event called by its own controller starts even if already running, and does not turn.
		// Any other caller is ignored while the event runs; otherwise the event faces the caller
		// first.
		if(caller.eventObject == this) {
			StartEvent();
			return;
		}

		if(isRunEvent) return; //イベントが実行中なら反応しない

		controller.LookTarget(caller);
		
		//イベントを実行
		StartEvent();
	}
}
