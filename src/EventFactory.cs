using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Builds the event objects of a map from its event data (copies of eventPrefab, which carries an
/// EventObject, a TileMapCharacterController, a TileMapCharacterMove and a CharacterSprite), and
/// the command that runs each command data, by its code (the RPG Maker event codes; "WorldReset"
/// and "ChangeEventColor" for the game's own).
/// </summary>
public class EventFactory : MonoBehaviour {
	public EventObject eventPrefab; //イベントの雛形
	public float fadeTime = 0.5f; //画面のフェードアウト、フェードインの時間

	//雛形自体はマップに出さない
	public void Initialize() {
		// Instantiate copies a source's active state, so clearing it here before
		// CreateEventObjects makes every copy start inactive.
		eventPrefab.gameObject.SetActive(false);
	}

	//全マップのイベント生成
	public List<EventObjectList> CreateEventObjects(List<EventDataList> eventDataList) {
		List<EventObjectList> eventObjectLists = new List<EventObjectList>();
		for(int i = 0; i < eventDataList.Count; i++) {
			// The list index is the map ID: entry i is built for map i and reads map i's tiled
			// data.
			eventObjectLists.Add(CreateEventObjects(eventDataList, i));
		}
		return eventObjectLists;
	}

	/// <summary>
	/// The objects are left inactive; SetEventObjects activates the map's list.
	/// </summary>
	public EventObjectList CreateEventObjects(List<EventDataList> eventDataList, int index) {
		GameObject container = new GameObject(eventDataList[index].name);
		container.transform.parent = transform;
		EventObjectList eventObjectList = container.AddComponent<EventObjectList>();
		eventObjectList.eventObjects = new List<EventObject>();

		// Event data counts rows from the top like the map file, the tile map from the bottom.
		int height = TileMapManager.instance.GetTiledData(index).height;
		List<EventData> eventData = eventDataList[index].eventData;
		for(int i = 0; i < eventData.Count; i++) {
			EventObject eventObject = Instantiate(eventPrefab);
			eventObject.transform.parent = container.transform;
			eventObject.mapID = index;
			eventObject.eventID = eventData[i].id;
			// eventIndex is the position in this map's list, and eventID is the data's own ID; the
			// two need not match.
			eventObject.eventIndex = i;
			eventObject.eventName = eventData[i].name;
			eventObject.controller = eventObject.GetComponent<TileMapCharacterController>();
			eventObject.characterMove = eventObject.GetComponent<TileMapCharacterMove>();
			eventObject.characterSprite = eventObject.GetComponent<CharacterSprite>();
			eventObject.controller.eventObject = eventObject;
			eventObject.controller.sprite = eventObject.characterSprite;
			// With a map height of 10, data row 0 becomes tile row 9 and row 9 becomes tile row 0.
			eventObject.SetPosition(eventData[i].x, height - eventData[i].y - 1);
			eventObjectList.eventObjects.Add(eventObject);
		}
		// This runs after every copy is added, so the whole list is switched off together.
		eventObjectList.AllDeactivate();
		return eventObjectList;
	}

	/// <summary>
	/// Commands read from their data (SetCommandData) or needing none; one object per code, which
	/// the interpreter reuses unless the command makes new ones (CreateCommand).
	/// </summary>
	public Dictionary<string, EventCommand> CreateEventCommands() {
		Dictionary<string, EventCommand> commands = new Dictionary<string, EventCommand>();
		// Dictionary.Add throws on a repeated code, so each code may appear only once in this
		// table.
		commands.Add("101", new EventCommandMessageSetting()); //文章の表示
		commands.Add("401", new EventCommandMessage());
		commands.Add("102", new EventCommandShowChoices()); //選択肢の表示
		// Each branch-arm code gets its own EventCommandElse object, even though they share a
		// type.
		commands.Add("402", new EventCommandElse()); //[**]の場合
		commands.Add("403", new EventCommandElse()); //キャンセルの場合
		commands.Add("404", new EventCommandBranchEnd());
		commands.Add("103", new EventCommandInputNumber());
		commands.Add("411", new EventCommandElse()); //それ以外の場合
		commands.Add("412", new EventCommandEndIf());
		commands.Add("118", new EventCommandLabel());
		commands.Add("119", new EventCommandJumpToLabel());
		commands.Add("121", new EventCommandSwitch());
		commands.Add("122", new EventCommandChangeVariable());
		commands.Add("123", new EventCommandSelfSwitch());
		commands.Add("125", new EventCommandChangeGold());
		commands.Add("126", new EventCommandChangeItem());
		commands.Add("127", new EventCommandChangeWeapons());
		commands.Add("128", new EventCommandChangeArmor());
		commands.Add("201", new EventCommandTransferPlayer());
		commands.Add("211", new EventCommandChangeTransparency());
		commands.Add("214", new EventCommandEraseEvent());
		// fadeTime is read once, when the table is built; changing it later leaves both fades as
		// they are.
		commands.Add("221", new EventCommandFade(fadeTime, new Color(0, 0, 0, 1), new Color(0, 0, 0, 0), new Color(0, 0, 0, 1), true, EventCommandFade.FadeType.Out));
		commands.Add("222", new EventCommandFade(fadeTime, new Color(0, 0, 0, 0), new Color(0, 0, 0, 1), new Color(0, 0, 0, 0), true, EventCommandFade.FadeType.In));
		commands.Add("223", new EventCommandScreenColor());
		commands.Add("224", new EventCommandScreenFlash());
		commands.Add("225", new EventCommandShakeCamera());
		commands.Add("230", new EventCommandWait());
		commands.Add("231", new EventCommandShowPicture());
		commands.Add("235", new EventCommandErasePicture());
		commands.Add("241", new EventCommandMusic());
		commands.Add("242", new EventCommandMusicStop());
		commands.Add("249", new EventCommandPlayMusicEffect());
		commands.Add("250", new EventCommandSoundEffect());
		commands.Add("301", new EventCommandBattleProcessing());
		commands.Add("601", new EventCommandElse()); //勝った場合
		commands.Add("602", new EventCommandElse()); //逃げた場合
		commands.Add("603", new EventCommandElse()); //負けた場合
		commands.Add("604", new EventCommandBranchEnd());
		commands.Add("302", new EventCommandShopProcessing());
		commands.Add("314", new EventCommandRecoverAll());
		commands.Add("315", new EventCommandChangeXP());
		commands.Add("316", new EventCommandChangeLevel());
		commands.Add("354", new EventCommandReturnToTitle());
		return commands;
	}

	/// <summary>
	/// The command for one command data, or null for codes that run nothing (comments, "0", the
	/// shop's "605" goods, a sound named "none").
	/// </summary>
	public EventCommand CreateEventCommand(EventCommandData data) {
		List<int> ints = data.intParameters;
		// The codes here build a fresh command from their parameters on every call, and everything
		// else falls through to the shared table.
		switch(data.code) {
		case "111": //条件分岐: type, index, value, operation, operand と boolean
			EventCommandConditionalBranch branch = new EventCommandConditionalBranch();
			EventCondition condition = new EventCondition();
			// The casts do not check that the value is a defined enum member. ints must hold at
			// least five entries and boolParameters at least one.
			condition.type = (EventCondition.ConditionType)ints[0];
			condition.index = ints[1];
			condition.value = ints[2];
			condition.operation = (EventCondition.Operation)ints[3];
			condition.operand = (EventCondition.Operand)ints[4];
			condition.boolean = data.boolParameters[0];
			branch.conditions = new List<EventCondition>() { condition };
			return branch;
		case "134": //セーブ禁止の変更: 0 禁止, 1 許可
			// Any nonzero value allows saving.
			return new EventCommandChangeSaveAccess(ints[0] != 0);
		case "203": //イベントの位置設定
			// This flips rows by the current map's height: with a height of 15, data row 3 becomes
			// tile row 11.
			return new EventCommandSetEventLocation(ints[2], TileMapManager.instance.currentTiledData.height - ints[3] - 1);
		case "205": //移動ルートの設定: 完了を待たずに並行して動くことがあるので毎回作る
			return new EventCommandMove();
		case "319": //装備の変更
			return new EventCommandEquipItem(ints[2], EventManager.instance.player.gameObject);
		case "WorldReset":
			return new EventCommandWorldReset();
		case "ChangeEventColor": //対象("Self", "Player", "OtherEvent"), r, g, b, a, イベントID
			// Casting int to byte keeps only the low eight bits when unchecked, so 256 becomes 0.
			return new EventCommandChangeEventColor(data.stringParameters[0], new Color32((byte)ints[0], (byte)ints[1], (byte)ints[2], (byte)ints[3]), ints[4]);
		case "241": //曲なしは曲の停止
			// This hands back the shared stop command from EventManager's table, not a new object.
			if(IsNone(data)) return EventManager.instance.eventCommands["242"];
			break;
		case "249":
		case "250":
			if(IsNone(data)) return null;
			break;
		}

		EventCommand command;
		// Codes missing from the table, such as comments, give null, and nothing runs for them.
		if(!EventManager.instance.eventCommands.TryGetValue(data.code, out command)) return null;
		EventCommand newCommand = command.CreateCommand();
		// When CreateCommand gives null, the shared object is reused, so its state carries over
		// from the last run.
		return newCommand != null ? newCommand : command;
	}

	private static bool IsNone(EventCommandData data) {
		// A list that is not null must hold at least one entry, or indexing it throws.
		return data.stringParameters == null || data.stringParameters[0] == string.Empty || data.stringParameters[0] == "none";
	}
}
