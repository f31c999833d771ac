/*
 * Starts a battle and waits for it to end. Start picks the troop, either fixed or read from an int
 * variable when type is 1. It picks the level from the event name, the map's properties or an item
 * count, then hands both to BattleManager. Update polls until the battle is finished. End then
 * writes the result to eventInterpreter.branch under the interpreter's indent: 0 for a win, 1 for
 * a run, 2 for a loss.
 */
using System;

using UnityEngine;

public class EventCommandBattleProcessing : EventCommand {

	public int type;
	public int troopID;
	public int variableIndex;
	public bool canEscaoe;
	public bool canLose;

	public EventCommandBattleProcessing() {
	}

	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		this.type			= data.intParameters[0];
		this.troopID		= data.intParameters[1];
		this.variableIndex	= data.intParameters[1];
		this.canEscaoe		= data.boolParameters[0];
		this.canLose		= data.boolParameters[1];
	}

	public override void Start() {
		int level = 1;
		string eventName = this.eventObject.eventName;
		// For a name such as "vortex-4", the part after the first '-' gives level 4. A name with
		// no '-' throws IndexOutOfRangeException, and a non-numeric part throws FormatException.
		if (eventName.Contains("vortex")) {
			string[] words = eventName.Split('-');
			level = int.Parse(words[1]);
		} else {
			level = TileMapManager.instance.currentTiledData.properties.level;
		}

		// Holding any of item 493 overrides the level with its count, e.g. 7 held gives level 7.
		int abyssLevel = ItemManager.instance.itemInventory.Count(493);
		if (abyssLevel > 0) {
			level = abyssLevel;
		}
		// A zero or negative level becomes 1.
		if (level <= 0) {
			level = 1;
		}

		int battleTroopID = this.troopID;
		if (this.type == 1) {
			// With type 1, troopID is an index into the int variables, and the troop ID is read
			// from there.
			Variables variables = GameManager.instance.gameData.GetVariables(this.data.global, TileMapManager.instance.currentTileMapIndex);
			battleTroopID = variables.intVariables[this.troopID];
		}

		ItemManager.instance.itemInventory.RemoveItems("add_battle_start", 1);
		ItemManager.instance.itemInventory.RemoveItems("remove_battle_start", 1);
		BattleManager.instance.StartBattle(battleTroopID, level);
		// Left false so that Update keeps polling.
		isEnded = false;
	}

	public override void Update() {
		if (isEnded) {
			return;
		}
		if (BattleManager.instance.isFinishedBattle) {
			isEnded = true;
			this.End();
		}
	}

	private void End() {
		BattleManager.BattleResult result = BattleManager.instance.battleResult;

		// After a "last_battle", global switch 40 is set only when none of items 494, 495 and 496
		// is held.
		if (BattleManager.instance.battleEvents.Contains("last_battle")) {
			bool hasItem494 = ItemManager.instance.itemInventory.Exists(494);
			bool hasItem495 = ItemManager.instance.itemInventory.Exists(495);
			bool hasItem496 = ItemManager.instance.itemInventory.Exists(496);
			if (!hasItem494 && !hasItem495 && !hasItem496) {
				Variables variables = GameManager.instance.gameData.globalVariables;
				variables.SetSwitch(true, 40);
			}
		}

		// Uses the interpreter's indent, not this command's own field.
		int indent = this.eventInterpreter.indent;
		switch (result) {
			case BattleManager.BattleResult.Win:
				this.eventInterpreter.branch.Add(indent, 0);
				break;
			case BattleManager.BattleResult.Run:
				this.eventInterpreter.branch.Add(indent, 1);
				break;
			case BattleManager.BattleResult.Lost:
				this.eventInterpreter.branch.Add(indent, 2);
				// A loss leaves the player at 1 health instead of ending play.
				PlayerManager.instance.playerState.health = 1;
				break;
		}
	}
}
