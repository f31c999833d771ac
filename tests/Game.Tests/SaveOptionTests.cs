using System;
using System.IO;
using System.Linq;
using Xunit;
using static HostRun;

/// <summary>
/// Saves, options and achievements: one run of the start per job over two starts
/// sharing a save folder, then the save rules in-process on the scene the start builds.
/// </summary>
public class SaveOptionTests
{
	static readonly string Down = "axis Move Vertical -1\nwait 4\naxis Move Vertical 0\nwait 20";
	static readonly string NewGame = "press Use\nwait 10\ntype Hero\npress Use\nwait 3s\npress Use\nwait 30";

	static string[] Lines(params string[] parts)
	{
		return string.Join("\n", parts).Split('\n');
	}

	static string Repeat(string lines, int count)
	{
		return string.Join("\n", Enumerable.Repeat(lines, count));
	}

	static string RunTwice(string[] first, string[] second, out string firstOutput)
	{
		string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		try
		{
			firstOutput = HostRun.RunIn(saves, first);
			return HostRun.RunIn(saves, second);
		}
		finally
		{
			if (Directory.Exists(saves)) Directory.Delete(saves, true);
		}
	}

	// ---- one run per job ----

	[Fact]
	public void SavedAtTheCrystalASecondStartContinuesThere()
	{
		// Up the path to the top row, left to the crystal (event 4), use it, then the main menu's
		// Save on the "NEW SAVE" row.
		string[] first = Lines(NewGame, "axis Move Vertical 1\nwait 3s\naxis Move Vertical 0", "axis Move Horizontal -1\nwait 2s\naxis Move Horizontal 0",
			"press Use\nwait 1s\nscreen\npress Use\nwait 20\npress Menu\nwait 20", Repeat(Down, 4), "press Use\nwait 20\npress Use\nwait 20\nscreen\npress Quick Save\nwait 5");
		// The title's Load list looked at and left, then Continue; on the map, the Action button
		// (the list's delete) must not reach the closed list.
		string[] second = Lines(Repeat(Down, 2), "press Use\nwait 20\nscreen\npress Menu\nwait 20\naxis Move Vertical 1\nwait 4\naxis Move Vertical 0\nwait 20",
			"press Use\nwait 3s\npress Action\nwait 20\nscreen");

		string output = RunTwice(first, second, out string saving);

		Assert.Contains("You can save now.", saving);
		Assert.Matches("UISave: >  \"NEW SAVE\" \\| 0_Hero.save \"Hero\"", saving);
		Assert.Matches("UITitleLoad: > .*0_Hero.save \"Hero\"", output);
		Assert.Matches("UITitleLoad: .*Hero.quick \"Hero\"", output);
		Assert.DoesNotContain("Delete this save?", output);
		Assert.Contains("map 0 \"Green Field\", player at tile (2, 8) facing Left", output);
		Assert.Contains("potion 5, sword 1, buckler 1, gold 50", output);
		Assert.Contains("equipped: sword, buckler", output);
	}

	[Fact]
	public void OptionsAreKeptForTheNextStart()
	{
		// Options: Japanese, the second colour mode, full screen, the sound volume down.
		string right = "axis Move Horizontal 1\nwait 2\naxis Move Horizontal 0\nwait 4\npress Use\nwait 20";
		string openOptions = Repeat(Down, 3) + "\npress Use\nwait 20";
		string[] first = Lines(openOptions, right, Repeat(Down, 2), right, Down, right, Down, "axis Move Horizontal -1\nwait 30\naxis Move Horizontal 0\nwait 20\npress Menu\nwait 20");
		string[] second = Lines(openOptions, "screen");

		string output = RunTwice(first, second, out _);

		Assert.Contains("LanguageValue: \"日本語\"", output);
		Assert.Contains("ColorModeValue: \" 2\"", output);
		Assert.Contains("DisplayModeValue: \"フルスクリーン\"", output);
		Assert.Contains("SoundBar: bar 0.69", output);
	}

	[Fact]
	public void AnAchievementUnlockedOnLoadIsKeptForTheNextStart()
	{
		// Travel to the village, a step down and five right to the elder, whose world reset gives
		// the world-clear item; a save from the main menu (its cursor still on Travel), back to the
		// title and Continue.
		string right = "axis Move Horizontal 1\nwait 3\naxis Move Horizontal 0\nwait 25";
		string[] first = Lines(NewGame, "press Menu\nwait 10", Repeat(Down, 2), "press Use\nwait 10", Down, "press Use\nwait 2s", Down, Repeat(right, 5),
			"press Use\nwait 30\npress Use\nwait 30\npress Use\nwait 3s\nscreen\npress Menu\nwait 20", Repeat(Down, 2), "press Use\nwait 20\npress Use\nwait 20\npress Menu\nwait 20",
			Repeat(Down, 2), "press Use\nwait 2s", Down, "press Use\nwait 3s");

		string output = RunTwice(first, Lines("screen"), out string unlocking);

		int reset = unlocking.IndexOf("> screen");
		Assert.DoesNotContain("achievement unlocked", unlocking.Substring(0, reset));
		Assert.Contains("world_clear 1", unlocking.Substring(reset));
		Assert.Contains("achievement unlocked: Clear", unlocking);
		Assert.Contains("achievement unlocked: Clear", output.Substring(0, output.IndexOf("> screen")));
	}

	// ---- in-process, on the scene that the start builds ----

	static void InNewGame(Action<GameManager> test)
	{
		HostRun.InNewGame(() => test(GameManager.instance));
	}

	[Fact]
	public void ALoadRestoresVariablesSelfSwitchesItemsPositionAndPlayTime()
	{
		InNewGame(game =>
		{
			GameVariables variables = game.gameData.variables;
			ItemInventory items = ItemManager.instance.itemInventory;
			variables.global.SetSwitch(true, 2);
			variables.global.SetVariables(42, 5);
			variables.local[0].SetSwitch(true, 19);
			variables.local[0].SetVariables(-7, 3);
			variables.local[1].SetVariables(9, 0);
			variables.SetSelfSwitch(true, 1, 0, 1);
			items.RemoveItem("potion", 2);
			int potions = items.Count("potion");
			PlayerManager.instance.equipment.equipments[0] = -1;
			game.player.controller.SetPosition(4, 6);
			GameManager.playerTimer.playtime = 3725;
			GameManager.Save();

			variables.global.SetSwitch(false, 2);
			variables.global.SetVariables(0, 5);
			variables.local[0].SetSwitch(false, 19);
			variables.local[0].SetVariables(0, 3);
			variables.local[1].SetVariables(0, 0);
			variables.SetSelfSwitch(false, 1, 0, 1);
			items.ChangeItem("potion", 10);
			PlayerManager.instance.equipment.equipments[0] = 1001;
			game.player.controller.SetPosition(5, 1);
			GameManager.playerTimer.playtime = 0;
			GameManager.Load("0_Hero");
			Frames(90);

			variables = game.gameData.variables;
			Assert.True(variables.global.switches[2]);
			Assert.Equal(42, variables.global.intVariables[5]);
			Assert.True(variables.local[0].switches[19]);
			Assert.Equal(-7, variables.local[0].intVariables[3]);
			Assert.Equal(9, variables.local[1].intVariables[0]);
			Assert.Equal(new[] { false, true }, variables.GetSelfSwitches(0, 1).Take(2));
			Assert.Equal(potions, items.Count("potion"));
			Assert.Equal(-1, PlayerManager.instance.equipment.equipments[0]);
			Assert.Equal(new[] { 4, 6 }, new[] { game.player.controller.x, game.player.controller.y });
			Assert.InRange(GameManager.playerTimer.playtime, 3725, 3727);
			// Global switch 2 is the future: the load unlocks its achievement.
			Assert.True(GameManager.achievements.achievementFlags[(int)Achievements.Type.Future]);
		});
	}

	// The state is rebuilt from the loaded equipment: the buckler's block and the armour's health.
	[Fact]
	public void ALoadGivesTheStatsOfTheSavedEquipment()
	{
		InNewGame(game =>
		{
			PlayerManager player = PlayerManager.instance;
			player.Equipment("Chest", ItemManager.instance.GetItemID("leather_armor"));
			int health = player.playerState.totalMaxHealth;
			float block = player.playerState.totalBlockChance;
			GameManager.Save();
			player.Equipment("Chest", -1);
			player.Equipment("Off-Hand", -1);

			GameManager.Load("0_Hero");
			Frames(90);
			Assert.Equal(health, player.playerState.totalMaxHealth);
			Assert.Equal(block, player.playerState.totalBlockChance);
			Assert.True(block > 0);
		});
	}

	[Fact]
	public void SaveListsKeepTheirKindsAndADeletedSaveIsGone()
	{
		InNewGame(game =>
		{
			GameManager.Save();
			GameManager.AutoSave();
			GameManager.QuickSave();

			var load = game.gameData.GetSaveState(UISave.Mode.Load);
			Assert.Equal(new[] { "0_Hero.save:Normal", "Hero.auto:Auto", "Hero.quick:Quick" }, load.Select(s => s.filename + ":" + s.saveType).OrderBy(s => s));
			// The save screen lists the plain saves only.
			Assert.Equal(new[] { "0_Hero.save" }, game.gameData.GetSaveState(UISave.Mode.Save).Select(s => s.filename));

			GameManager.DeleteSave("");
			GameManager.DeleteSave("Hero.quick");
			Assert.Equal(2, game.gameData.GetSaveState(UISave.Mode.Load).Count);
			Assert.True(ES2.Exists("continue"));
		});
	}

	[Fact]
	public void AMapChangeSavesByItselfButNotOntoAnIgnoredMapNorOnALoad()
	{
		InNewGame(game =>
		{
			// Map 2 (the cellar) is one of the scene's maps without auto save.
			game.ChangeMapWithFade(2, 1, 1, "Down");
			Frames(60);
			Assert.False(ES2.Exists("Hero.auto"));
			game.ChangeMapWithFade(1, 1, 4, "Right");
			Frames(60);
			Assert.True(ES2.Exists("Hero.auto"));

			ES2.Delete("Hero.auto");
			GameManager.Load("continue", "");
			Frames(60);
			Assert.Equal(1, game.gameData.currentMapIndex);
			Assert.False(ES2.Exists("Hero.auto"));
		});
	}
}
