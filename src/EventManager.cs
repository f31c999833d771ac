/*
 * Builds the runtime event objects for each map from the loaded event data, switches which map's
 * set is active, and passes event command lists to an interpreter. Start has to run before Update,
 * because it creates the command table and the interpreter. StartEvent pushes the current page's
 * command list into the interpreter, and Update advances it each frame while isEnableEvents is on.
 * Equipping or unequipping an item makes every event on the current map re-check its page. The
 * static eventObjectsPosition property reads and restores the positions of moving events by event
 * ID.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

//イベント命令

public class EventManager : Singleton<EventManager> {
	public EventFactory eventFactory; //イベント生成用クラス
	public EventDataObject eventDataObject; //イベントデータ

	public EventObject currentEventObject;//現在開かれているイベント
	public EventData currentEventData;
	public bool isEnableEvents = false; //イベントを実行するかどうか
	public List<EventObjectList> eventObjectList;//現在のマップで生成されているイベント
	public EventObjectList currentEventObjectList;//現在のマップで生成されているイベントの管理
	public EventObjectList previousEventObjectList;
	public int currentEventIndex;
	public bool startCreateAllEvent = default(bool);//開始時に全てのイベントを生成する
	public bool isDisplayState = default(bool);//イベントの状態を表示する

	//イベントコマンド
	public Dictionary<string, EventCommand> eventCommands;
	public EventInterpreter eventInterpreter;

	public event Action<TileMapCharacterController, EventObject, int> OnCustomEvent;
	public event Action<EventObject> OnStartEvent;

	//プレイヤー取得
	public PlayerChacterController player {
		get { return GameManager.instance.player; }
	}

	//全ての共通イベントの取得
	public List<CommonEventData> commonEvent {
		get { return eventDataObject.commonEvent; }
	}

	//全てのマップのイベントの取得
	public List<EventDataList> eventDataList {
		get { return eventDataObject.eventDataList; }
	}

	/// <summary>
	/// Reports whether the interpreter is busy. EventVortex skips its per-frame work while this is
	/// true. It is only valid once Start has created the interpreter.
	/// </summary>
	public static bool isRunEvent {
		get {
			return instance.eventInterpreter.isRunning;
		}
	}

	/// <summary>
	/// The getter collects only events whose isEventMove is true, keyed by eventID. The setter
	/// looks up each current event's entry by ID and moves it there; events with no entry stay put.
	/// For example, restoring [(3, 4, id 7)] moves only event 7, to (3, 4).
	/// </summary>
	public static List<EventPosition> eventObjectsPosition {
		get {
			List<EventPosition> eventPositions = new List<EventPosition>();
			foreach(EventObject eventObject in instance.currentEventObjectList.eventObjects) {
				if(!eventObject.isEventMove) continue;
				eventPositions.Add(new EventPosition(eventObject.controller.x, eventObject.controller.y, eventObject.eventID));
			}
			return eventPositions;
		}
		set {
			// Restoring does nothing when the list is null or no map's events are active yet.
			if(value == null || instance.currentEventObjectList == null || instance.currentEventObjectList.eventObjects == null) return;
			var eventPositions = value;
			foreach(var eo in instance.currentEventObjectList.eventObjects) {
				EventPosition ep = eventPositions.Find((EventPosition e) => {
					return e.eventID == eo.eventID;
				});
				if(ep != null) eo.SetPosition(ep.x, ep.y);
			}
		}
	}

	[SerializeField] private EventSpiderWeb _spiderWeb;
	public EventSpiderWeb spiderWeb {
		get { return _spiderWeb; }
	}
	[SerializeField] private EventVortex _vortex;
	public static EventVortex vortex {
		get { return instance._vortex; }
	}

	void Start() {
		//イベントコマンドディクショナリを複製
		eventCommands = eventFactory.CreateEventCommands();

		if(startCreateAllEvent) {
			CreateAllEvent(); //全てのイベント生成
		}
		// The interpreter is created after the optional full build of all maps, and
		// eventFactory.Initialize runs last.
		eventInterpreter = new EventInterpreter();

		// Equip and unequip both route to RefreshEvents, so every event on the current map
		// re-evaluates its page conditions after the change.
		ItemEquipment.instance.OnEquip += HandleEquip;
		ItemEquipment.instance.OnUnequip += HandleEquip;

		eventFactory.Initialize();
	}

	void HandleEquip(Item item) {
		RefreshEvents();
	}

	void Update() {
		// The switch is set from the inventory before the interpreter steps, so commands run this
		// frame see the value for the current inventory.
		if(!isEnableEvents) return; //イベントを実行しない場合は帰る

		//指定アイテムを一つも持っていない場合にスイッチをオンにする
		ItemManager itemManager = ItemManager.instance;
		bool hasItem494 = itemManager.itemInventory.Exists(494);
		bool hasItem495 = itemManager.itemInventory.Exists(495);
		bool hasItem496 = itemManager.itemInventory.Exists(496);
		bool noItems = !hasItem494 && !hasItem495 && !hasItem496;
		if(noItems) {
			GameManager.instance.gameData.globalVariables.SetSwitch(true, 40);
		}
		else {
			GameManager.instance.gameData.globalVariables.SetSwitch(false, 40);
		}

		eventInterpreter.Update();
	}

	//キャラクター取得
	public TileMapCharacterController GetCharacter(int type, EventObject eventObject) {
		// type -1 means the player, 0 means the given event (null if none is given), and any other
		// value is an event ID on the current map. For example, 12 returns event 12's controller,
		// or null if event 12 is absent.
		switch(type) {
		case -1:
			return player.controller;
		case 0:
			if(eventObject == null) return null;
			return eventObject.controller;
		default:
			EventObject currentEventObject = GetCurrentMapEventObjectByID(type);
			if(currentEventObject == null) return null;
			return currentEventObject.controller;
		}
	}

	public void CreateAllEvent() {
		eventObjectList = eventFactory.CreateEventObjects(eventDataList);
	}

	public EventObjectList CreateEvent(int index) {
		return eventFactory.CreateEventObjects(eventDataList, index);
	}

	//現在のマップイベント実体の配置
	public void SetEventObjects(int index) {
		// When all events are prebuilt, the map's set is reused by index. Otherwise it is built
		// fresh and the set from two switches ago is destroyed. Going A to B to C destroys A at C;
		// B is deactivated and kept as previous.
		EventObjectList eventObjectContainer = null;

		if(startCreateAllEvent) {
			eventObjectContainer = eventObjectList[index];
		}
		else {
			eventObjectContainer = CreateEvent(index);

			if(previousEventObjectList != null) {
				Destroy(previousEventObjectList.gameObject);
				previousEventObjectList = null;
			}
		}

		// The outgoing set is deactivated before the incoming one is activated.
		if(currentEventObjectList != null) currentEventObjectList.AllDeactivate();
		previousEventObjectList = currentEventObjectList;
		currentEventObjectList = eventObjectContainer;
		currentEventObjectList.AllActivate();

		// Kept so ReloadEvent can rebuild the same map.
		currentEventIndex = index;
	}

	//イベントを実行する
	public void StartEvent(EventObject eventObject) {
		// Listeners run before the interpreter receives the page's commands. eventObject must
		// already have a currentPageData.
		if(OnStartEvent != null) OnStartEvent(eventObject);
		eventInterpreter.StartEvent(eventObject.currentPageData.list, eventObject);
		currentEventData = eventObject.eventData;
	}

	//命令インタプリタの命令をすすめる
	public void SendMessageToEvent() {
		eventInterpreter.SendMessage();
	}

	/// <summary>
	/// Forwards the given value to the interpreter's SendMessage overload.
	/// </summary>
	public void SendMessageToEvent(int value) {
		eventInterpreter.SendMessage(value);
	}

	//イベントのリロード
	public void ReloadEvent() {
		//イベントデータの初期化(現在のイベントインスタンスを消す
		AllDestoryEvent();

		//ファイルからデータを読み込む
		eventDataObject.Read();

		//全マップイベントの生成
		eventObjectList = eventFactory.CreateEventObjects(eventDataList);
		// The map is rebuilt only if one was already shown. Clearing both references first means
		// SetEventObjects neither deactivates nor destroys the old sets.
		if(currentEventObjectList != null) {
			currentEventObjectList = null;
			previousEventObjectList = null;
			SetEventObjects(currentEventIndex);
		}
	}
	public void AllDestoryEvent() {
		// Destroys the GameObject of every set in eventObjectList; ReloadEvent then replaces the
		// list.
		foreach(EventObjectList eol in eventObjectList) {
			Destroy(eol.gameObject);
		}
	}

	//全てのイベントのリセット
	public void ResetEvents() {
		// Reset reapplies page settings unconditionally and clears erasure. Refresh reapplies only
		// on a page change. Both act on the current map only and need one to be set.
		currentEventObjectList.AllReset();
	}
	
	public void RefreshEvents() {
		currentEventObjectList.AllRefresh();
	}

	//現在のマップのイベントIDからイベントオブジェクトを取得
	public EventObject GetCurrentMapEventObjectByID(int eventID) {
		// Returns the first event with that ID, or null.
		List<EventObject> eventObjects = currentEventObjectList.eventObjects;
		return eventObjects.Find((EventObject e) => {
			return e.eventID == eventID;
		});
	}

	//イベント実行前に実行される
	public void CustomEvent(TileMapCharacterController controller, EventObject eventObject, int type) {
		// Only raises OnCustomEvent. Handlers such as EventSpiderWeb decide what each type value
		// does.
		if(OnCustomEvent != null) OnCustomEvent(controller, eventObject, type);
	}
}
