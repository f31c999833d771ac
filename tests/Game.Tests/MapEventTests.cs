using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using DarkTonic.MasterAudio;
using UnityEngine;
using Xunit;

/// <summary>The map: walking, map events, wanderers and music from the start;
/// then the rules they rest on: branches with else, labels and common events, variable commands and
/// conditions, page choice, events set moving, passability.</summary>
public class MapEventTests
{
	// From the title to the first map, past the intro's message.
	static readonly string[] NewGame = { "press Use", "wait 10", "type Hero", "press Use", "wait 3s", "press Use", "wait 30" };

	// Single steps: the axis pushed for one frame, then the time a step takes.
	static IEnumerable<string> Steps(string axis, int value, int count)
	{
		for (int i = 0; i < count; i++)
		{
			yield return "axis " + axis + " " + value;
			yield return "axis " + axis + " 0";
			yield return "wait 0.6s";
		}
	}

	static string Run(params IEnumerable<string>[] parts)
	{
		return HostRun.Run(parts.SelectMany(p => p).ToArray());
	}

	[Fact]
	public void ThePlayerWalksTileByTileStopsAtAWallAndTheCompanionFollows()
	{
		string output = Run(NewGame, Steps("Move Vertical", 1, 1), Steps("Move Horizontal", -1, 1), Steps("Move Vertical", -1, 2), new[] { "screen" });

		// Up, left, down, and down again into the wall along the bottom row.
		Assert.Contains("player at tile (4, 1) facing Down", output);
		// The dog walks one tile behind, on the tile the player left last: (4, 2).
		Assert.Contains("Companions/Companion0/Sprite: dog:Left/1 at (0.64, 0.32)", output);
	}

	[Fact]
	public void TheVillagersPagesRunChoicesSwitchesVariablesBranchesAndAJump()
	{
		string[] talk = { "press Use", "wait 10", "screen" };
		string output = Run(NewGame, new[] { "screen" }, Steps("Move Vertical", 1, 3), Steps("Move Horizontal", -1, 1),
			// Page 1: message, choices (Yes), switch and variable 0 = 1, the else side: self switch A.
			talk, talk, talk, talk,
			// Page 2 (self switch A): a number of two digits (20), the lucky branch on global switch 5.
			talk, talk, new[] { "axis Move Vertical 1", "axis Move Vertical 0", "axis Move Vertical 1", "axis Move Vertical 0", "screen" }, talk, talk,
			// Page 1 again (page 2 turned A off): variable 0 = 2 takes the branch and jumps to its label.
			talk, talk, talk, talk);

		// The intro: the player shown, gold and items given.
		Assert.Contains("Player/Sprite: player:", output);
		Assert.Matches(@"gold 50\r?\nitems: potion 5, ", output);
		string[] shown = { "\"Do you like this village?\"", "> 0 \"Yes\" | 1 \"No\"", "\"Thank you!\"", "\"Pick a number.\"", "\"[2]0\"", "\"Lucky you!\"", "\"Do you like this village?\"", "\"You said so before.\"" };
		int at = 0;
		foreach (string text in shown)
		{
			at = output.IndexOf(text, at);
			Assert.True(at >= 0, text);
		}
		Assert.DoesNotContain("Thank you!", output.Substring(at));
	}

	[Fact]
	public void WanderersAppearOnTheFieldMoveAndGoWhenTheirTimeIsUp()
	{
		var lines = new List<string>(NewGame);
		// Back and forth over the grass left of the path (wanderers only come while walking there).
		for (int i = 0; i < 12; i++)
		{
			lines.AddRange(new[] { "axis Move Horizontal " + (i % 2 == 0 ? -1 : 1), "wait 1.5s", "axis Move Horizontal 0", "wait 0.5s", "screen" });
		}
		lines.AddRange(new[] { "wait 12s", "screen" });
		string output = HostRun.Run(lines.ToArray());

		Assert.Contains("[sound] Wanderer", output);
		string[] screens = output.Split("> screen");
		string[] wanderers = screens.Select(s => string.Join("\n", s.Split('\n').Where(l => l.Contains("SpawnManager/Wanderer:")))).ToArray();
		int first = System.Array.FindIndex(wanderers, w => w != "");
		Assert.True(first > 0 && first < wanderers.Length - 2, "no wanderer shown while walking");
		Assert.NotEqual(wanderers[first], wanderers[first + 1]);
		Assert.Equal("", wanderers.Last());
	}

	[Fact]
	public void MapMusicAndAmbientPlayLoopAndChangeWithTheMap()
	{
		string output = Run(NewGame, new[] { "screen", "wait 20s", "screen" }, Steps("Move Vertical", 1, 4), Steps("Move Horizontal", 1, 6), new[] { "wait 2s", "screen" });

		Assert.Contains("[music] Ambient: wind (volume 0.8, pitch 1)", output);
		// The field music (loop 2 s .. 22 s) is still playing 20 s later, inside its loop.
		float[] at = Regex.Matches(output, @"music Music: field playing at ([\d.]+) s").Select(m => float.Parse(m.Groups[1].Value, CultureInfo.InvariantCulture)).ToArray();
		Assert.Equal(2, at.Length);
		Assert.InRange(at[1], 2f, 22f);
		// The village: its own music, and no ambient sound.
		Assert.Contains("map 1 \"Village\"", output);
		Assert.Contains("music Music: town playing", output);
		Assert.Contains("playlist Ambient: empty", output);
	}

	// ---- the rules, in process ----

	static EventCommandData Command(string code, int indent, params object[] parameters)
	{
		EventCommandData data = new EventCommandData { code = code, indent = indent, parameters = parameters };
		data.Cast();
		return data;
	}

	// A sound command: what ran is read from the sounds played.
	static EventCommandData Mark(string name, int indent)
	{
		return Command("250", indent, name, 100, 100);
	}

	static EventManager Events()
	{
		EventManager manager = new GameObject("EventManager").AddComponent<EventManager>();
		manager.eventFactory = manager.gameObject.AddComponent<EventFactory>();
		manager.eventCommands = manager.eventFactory.CreateEventCommands();
		manager.currentEventObjectList = new GameObject("Map").AddComponent<EventObjectList>();
		manager.currentEventObjectList.eventObjects = new List<EventObject>();
		manager.eventDataObject = ScriptableObject.CreateInstance<EventDataObject>();
		manager.eventDataObject.eventDataList = new List<EventDataList>();
		return manager;
	}

	// The game manager without its scene start (Awake reads the system data and the texts): made on
	// an inactive object and set as the instance, with the variables of the shipped maps.
	static GameManager Game()
	{
		GameObject g = new GameObject("GameManager");
		g.SetActive(false);
		GameManager game = g.AddComponent<GameManager>();
		game.gameData.globalVariableCount = 10;
		game.gameData.localVariableCount = 10;
		game.gameData.Initialize(5);
		game.gameData.currentMapIndex = 0;
		typeof(Singleton<GameManager>).GetField("_instance", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, game);
		return game;
	}

	[Fact]
	public void BranchesTakeOneSideElseAndNestingAndAJumpSkipsToItsLabel()
	{
		Engine.Reset();
		EventManager manager = Events();
		manager.eventDataObject.commonEvent = new List<CommonEventData> { new CommonEventData { list = new List<EventCommandData> { Mark("common", 0), Command("0", 0) } } };
		// Condition type None always holds; Member is not checked by the game and never holds.
		var list = new List<EventCommandData>
		{
			Command("111", 0, 0, 0, 0, 0, 0, true), Mark("then1", 1), Command("411", 0), Mark("else1", 1), Command("412", 0),
			Command("111", 0, 8, 0, 0, 0, 0, true), Mark("then2", 1), Command("411", 0),
				Command("111", 1, 0, 0, 0, 0, 0, true), Mark("nested", 2), Command("412", 1), Mark("else2", 1), Command("412", 0),
			Command("117", 0, 1), Command("119", 0, "end"), Mark("skipped", 0), Command("118", 0, "end"), Mark("last", 0), Command("0", 0),
		};
		MasterAudio.playedSounds.Clear();
		EventInterpreter interpreter = new EventInterpreter();

		interpreter.StartEvent(list, null);
		interpreter.Update();

		Assert.Equal(new[] { "then1", "nested", "else2", "common", "last" }, MasterAudio.playedSounds);
		Assert.False(interpreter.isRunning);
	}

	[Fact]
	public void VariableCommandsAndConditionsCompareAndTheLastPageThatHoldsIsShown()
	{
		Engine.Reset();
		Application.dataPath = CoreRulesTests.AssetsPath();
		EventManager manager = Events();
		manager.eventDataObject.Read();
		GameManager game = Game();
		ItemManager items = new GameObject("ItemManager").AddComponent<ItemManager>();
		items.itemInventory.inventory.Add(new ItemInventoryData(10, 3));
		// The villager: map 0, event 1, the first of the map.
		EventObject villager = new GameObject("Villager").AddComponent<EventObject>();
		villager.mapID = 0;
		villager.eventID = 1;
		villager.eventIndex = 0;
		// Variables 0..1 = 2; 2 += variable 0; 3 = the count of item 10; 4 = random 6..6; 1 -= 5.
		var list = new List<EventCommandData>
		{
			Command("122", 0, 0, 1, 0, 0, 2), Command("122", 0, 2, 2, 1, 1, 0), Command("122", 0, 3, 3, 0, 3, 10),
			Command("122", 0, 4, 4, 0, 2, 6, 6), Command("122", 0, 1, 1, 2, 0, 5), Command("0", 0),
		};
		EventInterpreter interpreter = new EventInterpreter();
		interpreter.StartEvent(list, villager);
		interpreter.Update();
		Assert.Equal(new[] { 2, -3, 2, 3, 6 }, game.gameData.variables.local[0].intVariables.Take(5));

		Assert.True(Check(EventCondition.ConditionType.Variable, 0, 2, EventCondition.Operation.GreaterThanOrEqual, villager));
		Assert.False(Check(EventCondition.ConditionType.Variable, 0, 2, EventCondition.Operation.NotEqual, villager));
		Assert.False(Check(EventCondition.ConditionType.Variable, 0, 2, EventCondition.Operation.GreaterThan, villager));
		Assert.False(Check(EventCondition.ConditionType.Variable, 99, 0, EventCondition.Operation.Equal, villager));
		// With a Variable operand, value names the variable compared with: 2 > -3.
		Assert.True(new EventCondition { type = EventCondition.ConditionType.Variable, index = 0, value = 1, operation = EventCondition.Operation.GreaterThan, operand = EventCondition.Operand.Variable }.CheckCondition(villager));
		Assert.True(Check(EventCondition.ConditionType.Item, 10, 3, EventCondition.Operation.Equal, villager));
		Assert.False(Check(EventCondition.ConditionType.Item, 10, 3, EventCondition.Operation.LessThan, villager));
		// A switch condition holds when the switch equals boolean: here, when switch 5 is off.
		var off = new EventCondition { type = EventCondition.ConditionType.GlobalSwitch, index = 5, boolean = false };
		Assert.True(off.CheckCondition(villager));
		game.gameData.globalVariables.SetSwitch(true, 5);
		Assert.False(off.CheckCondition(villager));

		villager.RefreshPageData();
		Assert.Equal(0, villager.currentPageIndex);
		villager.SetSelfSwitch(true, 0);
		villager.RefreshPageData();
		Assert.Equal(1, villager.currentPageIndex);
		// A page without commands is never shown, whatever its conditions.
		Assert.False(new EventPageData { conditions = new List<EventCondition>(), list = new List<EventCommandData>() }.CheckConditions(villager));
	}

	static bool Check(EventCondition.ConditionType type, int index, int value, EventCondition.Operation operation, EventObject eventObject)
	{
		return new EventCondition { type = type, index = index, value = value, operation = operation }.CheckCondition(eventObject);
	}

	static TileMapCharacterController Character(string name, int x, int y)
	{
		GameObject g = new GameObject(name);
		TileMapCharacterController character = g.AddComponent<TileMapCharacterController>();
		character.sprite = g.AddComponent<CharacterSprite>();
		character.SetPosition(x, y);
		return character;
	}

	// A step from (1, 1) towards direction: where the character ends up.
	static string Step(TileMapCharacterController character, Direction direction)
	{
		character.SetPosition(1, 1);
		character.Move(direction, false);
		return character.x + "," + character.y;
	}

	[Fact]
	public void TilesCharactersAndTheMapsEdgeBlockAStepUnlessThroughOrAboveThem()
	{
		Engine.Reset();
		EventManager manager = Events();
		GameManager game = Game();
		// A map of 3 x 3 tiles in two layers; tile 1 blocks.
		TileMapManager maps = new GameObject("TileMapManager").AddComponent<TileMapManager>();
		maps.tileMap = maps.gameObject.AddComponent<tk2dTileMap>();
		maps.tileMap.width = 3;
		maps.tileMap.height = 3;
		maps.tileMap.data.Layers = new[] { new tk2dRuntime.TileMap.LayerInfo(), new tk2dRuntime.TileMap.LayerInfo() };
		maps.tileMap.data.GetOrCreateTileInfo(2)[1].intVal = 1;
		maps.tileMap.SetTile(2, 1, 0, 1);
		maps.tileMap.SetTile(1, 2, 1, 1);
		// The player's input sleeps (its Awake wants the controllers); it stands left of (1, 1), an
		// event below.
		GameObject input = new GameObject("PlayerInput");
		input.SetActive(false);
		game.player = input.AddComponent<PlayerChacterController>();
		game.player.controller = Character("Player", 0, 1);
		EventObject below = new GameObject("Below").AddComponent<EventObject>();
		below.controller = Character("BelowCharacter", 1, 0);
		below.currentPageData = new EventPageData { priority_type = EventPageData.EventPriorityType.SameAsNormalCharacter };
		manager.currentEventObjectList.eventObjects.Add(below);
		TileMapCharacterController walker = Character("Walker", 1, 1);

		Assert.Equal("1,1", Step(walker, Direction.Right));
		Assert.Equal(Direction.Right, walker.direction);
		Assert.Equal("1,1", Step(walker, Direction.Up));
		Assert.Equal("1,1", Step(walker, Direction.Left));
		Assert.Equal("1,1", Step(walker, Direction.Down));
		below.currentPageData.priority_type = EventPageData.EventPriorityType.UnderNormalCharacters;
		Assert.Equal("1,0", Step(walker, Direction.Down));
		Assert.True(walker.isMoving);
		// The top layer's own tile decides alone: a passable tile there (a bridge) over the wall.
		maps.topPriorityLayer = 1;
		maps.tileMap.SetTile(2, 1, 1, 0);
		Assert.Equal("2,1", Step(walker, Direction.Right));
		walker.through = true;
		Assert.Equal("1,2", Step(walker, Direction.Up));
		walker.SetPosition(2, 2);
		walker.Move(Direction.Right, false);
		Assert.Equal(2, walker.x);
	}
}
