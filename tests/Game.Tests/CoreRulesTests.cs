/*
 * Checks the game's core rules one at a time, mostly on plain objects with nothing running: the
 * timer, the variable and switch stores, bit packing, the list and counter helpers, easing and
 * limits, weighted choice and text conversion. The table, JSON and localization readers are tried
 * both on hand-written text and on the shipped data under Assets. Tests that read shipped data set
 * Application.dataPath first, because the readers resolve relative paths against it. The one that
 * builds an EventManager calls Engine.Reset before anything else, so no earlier test's objects are
 * left behind.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

public class CoreRulesTests
{
	/// <summary>
	/// The repository root comes from the test assembly's RepoRoot metadata, and First throws if
	/// that entry is missing. HostRun and ConsoleTests use this path too, and HostRun runs the
	/// start from its parent folder.
	/// </summary>
	internal static string AssetsPath()
	{
		string root = typeof(CoreRulesTests).Assembly.GetCustomAttributes<AssemblyMetadataAttribute>().First(a => a.Key == "RepoRoot").Value;
		return Path.Combine(root, "Assets");
	}

	[Fact]
	public void TimerFinishesOnceAtTheReducedTime()
	{
		var timer = new Timer();
		timer.time = 10;
		timer.timeReduction = 0.25f;
		int finished = 0;
		timer.OnFinish += () => finished++;
		timer.StartTimer();

		// The timer ends at 10 × (1 − 0.25) = 7.5. Seven seconds falls short of that, the eighth
		// passes it, and timer then reads 7.5 rather than 8.
		timer.ForwardTimer(7);
		Assert.False(timer.isFinished);
		timer.ForwardTimer(1);
		Assert.True(timer.isFinished);
		Assert.Equal(7.5f, timer.timer);

		// Forwarding past the end does not raise OnFinish a second time.
		timer.ForwardTimer(5);
		Assert.Equal(1, finished);
	}

	[Fact]
	public void JsonReaderReadsTheShippedSystemData()
	{
		Application.dataPath = AssetsPath();
		var data = JSONObjectReader.Read<SystemData.Data>("Data/system.josn");

		Assert.False(string.IsNullOrEmpty(data.language));
		Assert.Equal("default", data.colorMode);
	}

	[Fact]
	public void VariablesChangeInclusiveRangesAndStopAtTheEnd()
	{
		var v = new Variables(5, "test");

		// Ranges include both ends. The range 4 to 9 is cut at the last index, 4, so nothing
		// outside the five switches is touched.
		v.SetSwitches(true, 1, 3);
		v.SetSwitches(false, 4, 9);
		Assert.Equal(new[] { false, true, true, true, false }, v.switches);
		v.SetSwitches(true, 3, 7);
		Assert.Equal(new[] { false, true, true, true, true }, v.switches);

		// Traced from all zeros: [7,7,0,0,0], then +3 on 1..2 gives [7,10,3,0,0], then −20 on 2
		// gives [7,10,−17,0,0], then ×2 on 0..6 (cut at 4) gives [14,20,−34,0,0].
		v.SetVariables(7, 0, 1);
		v.AddVariables(3, 1, 2);
		v.SubVariables(20, 2);
		v.MulVariables(2, 0, 6);
		Assert.Equal(new[] { 14, 20, -34, 0, 0 }, v.intVariables);
		// Dividing or taking the remainder by zero leaves the values as they are. −34 / 4 gives
		// −8, cut toward zero, and 20 % 3 gives 2.
		v.DivVariables(0, 0, 4);
		v.ModVariables(0, 0);
		v.DivVariables(4, 2);
		v.ModVariables(3, 1);
		Assert.Equal(new[] { 14, 2, -8, 0, 0 }, v.intVariables);

		v.Erase();
		Assert.Equal(new bool[5], v.switches);
		Assert.Equal(new int[5], v.intVariables);
	}

	[Fact]
	public void SelfSwitchesArePackedPerShippedEventThatUsesThem()
	{
		Engine.Reset();
		Application.dataPath = AssetsPath();
		EventManager manager = new GameObject("EventManager").AddComponent<EventManager>();
		manager.eventDataObject = ScriptableObject.CreateInstance<EventDataObject>();
		manager.eventDataObject.Read();
		var variables = new GameVariables(10, 20, 5);

		// The villager (map 0, event 1) checks self switch A; the shopkeeper (event 2) uses none.
		Assert.True(variables.ContainsSelfSwitches(0, 1));
		Assert.False(variables.ContainsSelfSwitches(0, 2));

		// Switches 0 to 2 of map 0, event 1 are set, then switch 1 is cleared, which leaves on,
		// off, on, off. The 32 switches an event has fit in one int, and event 6 keeps its own
		// switches.
		variables.SetSelfSwitches(true, 0, 2, 0, 1);
		variables.SetSelfSwitch(false, 1, 0, 1);
		bool[] switches = variables.GetSelfSwitches(0, 1);
		Assert.Equal(32, switches.Length);
		Assert.Equal(new[] { true, false, true, false }, switches.Take(4));
		Assert.DoesNotContain(true, switches.Skip(4));
		Assert.DoesNotContain(true, variables.GetSelfSwitches(0, 6));
		// The top switch is the sign bit and still reads as on.
		variables.SetSelfSwitch(true, 31, 0, 1);
		Assert.True(variables.GetSelfSwitches(0, 1)[31]);

		variables.Erase();
		Assert.DoesNotContain(true, variables.GetSelfSwitches(0, 1));
	}

	[Fact]
	public void BitIntKeepsTheLocalSwitchesASaveWrites()
	{
		// GameData packs each event's 20 local switches into one int and reads them back.
		bool[] local = new bool[20];
		// Bits 0, 7 and 19 give 1 + 128 + 524288 = 524417.
		local[0] = local[7] = local[19] = true;
		var packed = new BitInt(0);
		for (int i = 0; i < local.Length; i++)
		{
			packed[i] = local[i];
		}
		Assert.Equal(1 | 1 << 7 | 1 << 19, packed.value);

		var read = new BitInt(packed.value);
		read[7] = false;
		Assert.Equal(new[] { true, false, true }, new[] { read[0], read[7], read[19] });
		Assert.Equal(2, read.array.Count(b => b));

		// The top bit is the sign bit: setting it leaves the others alone.
		Assert.Equal(int.MinValue | 1, BitInt.Set(1, 31, true));
		Assert.Equal(1, BitInt.Set(int.MinValue | 1, 31, false));
		Assert.True(new BitInt(int.MinValue)[31]);
		Assert.True(BitInt.Get(int.MinValue, 31));
	}

	[Fact]
	public void BetterListKeepsItemsInOrderWhenGrowingAndRemoving()
	{
		// Forty additions take the list well past its two starting items, so it has to grow while
		// keeping their order.
		var list = new[] { "a", "b" }.ToBetterList();
		for (int i = 0; i < 40; i++)
		{
			list.Add("n" + i);
		}
		Assert.Equal(42, list.size);
		Assert.Equal("n39", list[41]);

		// RemoveAt(0) drops "a" and Remove drops "n0". An index past the end removes nothing, so
		// 42 − 2 = 40 items remain, from "b" through "n39".
		list.RemoveAt(0);
		Assert.True(list.Remove("n0"));
		Assert.False(list.Remove("missing"));
		list.RemoveAt(99);
		Assert.Equal(40, list.size);
		Assert.Equal("b", list[0]);
		Assert.Equal("n1", list[1]);
		Assert.False(list.Contains("a"));
		Assert.Equal(39, list.IndexOf("n39"));
	}

	[Fact]
	public void CounterFinishesAtCountAndNeverCountsZeroSteps()
	{
		var counter = new Counter();
		// A count of 0 is stored as 1, so t never divides by zero.
		counter.count = 0;
		Assert.Equal(1, counter.count);

		counter.count = 4;
		counter.Add();
		Assert.False(counter.isFinished);
		Assert.Equal(0.25f, counter.t);
		// Overshooting still finishes, with t held at 1.
		counter.Add(5);
		Assert.True(counter.isFinished);
		Assert.Equal(1f, counter.t);

		// Lowering count pulls counter down to it, and a large negative step stops at 0.
		counter.count = 2;
		Assert.Equal(2, counter.counter);
		counter.Add(-9);
		Assert.Equal(0, counter.counter);
	}

	[Fact]
	public void UniCSVReadsTheShippedTablesIntoTheirFields()
	{
		Application.dataPath = AssetsPath();
		string itemsTsv = CustomUtility.ReadText(Path.Combine(AssetsPath(), "Data/items.tsv"), System.Text.Encoding.UTF8);
		List<Item> items = UniCSV.TSVToObjects<Item>(itemsTsv);
		Item potion = items.Single(i => i.id == 10);
		Assert.Equal("potion", potion.name);
		Assert.Equal(20, potion.gold);
		Assert.Equal(3f, potion.weight);
		Assert.Equal(new[] { "consumable", "battledropitem" }, potion.tags);
		// Every line after the header becomes an item, so the table must have no blank rows.
		Assert.Equal(items.Count, itemsTsv.Trim().Split('\n').Length - 1);

		// The state, equipment and skill folders are read relative to Application.dataPath.
		var stateData = ScriptableObject.CreateInstance<CharacterStateData>();
		stateData.path = "Data/States";
		stateData.equipmentPath = "Data/Equipment";
		stateData.skillPath = "Data/Skills";
		stateData.Read();
		CharacterState shine = stateData.GetEquipmentData("shine_sword");
		Assert.Equal(BattleManager.AttackType.Sword, shine.attackType);
		Assert.Equal(BattleManager.Element.Magic, shine.element);
		Assert.Equal(8, shine.maxDamage);
		Assert.Equal(0.05f, stateData.GetEquipmentData("mirage_sword").criticalHitChance);
		Assert.Equal(new Vector2(4, 6), stateData.GetData("player").knockbackPower);
	}

	[Fact]
	public void UniCSVKeepsARowWithABadNumberOrAnUnknownColumn()
	{
		// The unknown colour column is ignored. "x1" is not a number, so id becomes 0 but the row
		// is kept. The blank line is skipped, and the empty gold cell reads as 0.
		List<Item> items = UniCSV.TSVToObjects<Item>("id\tcolour\tname\tgold\r\nx1\tred\tpotion\t20\r\n\r\n12\t\telixir\t\r\n");

		Assert.Equal(2, items.Count);
		Assert.Equal(0, items[0].id);
		Assert.Equal("potion", items[0].name);
		Assert.Equal(20, items[0].gold);
		Assert.Equal(12, items[1].id);
		Assert.Equal("elixir", items[1].name);
		Assert.Equal(0, items[1].gold);
	}

	[Fact]
	public void EveryEaseStartsAtFromAndEndsAtTo()
	{
		foreach (EaserEase ease in Enum.GetValues(typeof(EaserEase)))
		{
			Assert.Equal(3f, Easer.Ease(ease, 3f, 7f, 0f), 4);
			Assert.Equal(7f, Easer.Ease(ease, 3f, 7f, 1f), 4);

			// In curves lag behind linear early on, Out curves lead, InOut curves are half way
			// at the middle.
			string name = ease.ToString();
			float quarter = Easer.Ease(ease, 0f, 1f, 0.25f);
			if (name.StartsWith("InOut") || ease == EaserEase.Linear)
				Assert.Equal(0.5f, Easer.Ease(ease, 0f, 1f, 0.5f), 4);
			else if (name.StartsWith("In"))
				Assert.True(quarter < 0.25f, name);
			else
				Assert.True(quarter > 0.25f, name);
		}
		Assert.Equal(new Vector3(1, 2, 0), Easer.EaseVector3(EaserEase.InSine, Vector3.zero, new Vector3(1, 2, 0), 1f));
	}

	[Fact]
	public void LimitedVectorClampsOrWrapsOnlyTheAxesItLimits()
	{
		var limit = new LimitedVector();
		limit.min = new Vector3(0, 0, 0);
		limit.max = new Vector3(10, 360, 0);
		limit.x = true;
		limit.y = true;
		limit.loopY = true;

		// Only x and y are limited. x is clamped to 0..10, while y wraps over 0..360, so 370
		// becomes 10 and −10 becomes 350. A value of 360 stays at the upper end, and z passes
		// through untouched.
		Assert.Equal(new Vector3(10, 10, 99), limit.Limit(new Vector3(15, 370, 99)));
		Assert.Equal(new Vector3(0, 350, -5), limit.Limit(new Vector3(-3, -10, -5)));
		Assert.Equal(new Vector3(4, 360, 0), limit.Limit(new Vector3(4, 360, 0)));
	}

	[Fact]
	public void ChooseNeverPicksAZeroWeight()
	{
		// A fixed seed makes the 500 draws repeatable. Only indexes 1 and 3 have weight.
		UnityEngine.Random.InitState(7);
		var picked = new HashSet<int>();
		for (int i = 0; i < 500; i++)
		{
			picked.Add(CustomUtility.Choose(new[] { 0f, 3f, 0f, 1f, 0f }));
		}
		Assert.Equal(new[] { 1, 3 }, picked.OrderBy(i => i));

		// All weights zero: the last entry, as the three-way spawn (BattleManager) relies on.
		Assert.Equal(2, CustomUtility.Choose(new int[3]));
		// An empty array has no index to return, so it gives −1.
		Assert.Equal(-1, CustomUtility.Choose(new float[0]));
	}

	[Fact]
	public void DataTextConversionsGiveDefaultsForBadText()
	{
		// Spaces are trimmed, but the match is case sensitive: "outback" falls back to Linear.
		// Text with a decimal point does not read as an int and gives 0.
		Assert.Equal(EaserEase.OutBack, " OutBack ".ToEnum<EaserEase>());
		Assert.Equal(EaserEase.Linear, "outback".ToEnum<EaserEase>());
		Assert.Equal(-12, " -12".ToInt());
		Assert.Equal(0, "1.5".ToInt());
		Assert.Equal(1.5f, "1.5".ToFloat());
		Assert.Equal(0f, "x".ToFloat());
	}

	[Fact]
	public void TextDataGivesEachLanguagesTextAndNothingForAMissingKey()
	{
		Application.dataPath = AssetsPath();
		var textData = ScriptableObject.CreateInstance<TextData>();
		textData.localizationPath = "Localization";
		textData.Read();

		textData.SetLanguage("ja");
		Assert.Equal("はじめから", textData.GetText("NewGame"));
		textData.SetLanguage("en");
		Assert.Equal("New Game", textData.GetText("NewGame"));
		Assert.False(textData.ContainsKey("NoSuchKey"));
		Assert.Equal(string.Empty, textData.GetText("NoSuchKey"));
		// "fr" has no column, yet GetText still returns some other language's text rather than an
		// empty string.
		textData.SetLanguage("fr");
		Assert.False(textData.ContainsKey("NewGame"));
		Assert.NotEqual(string.Empty, textData.GetText("NewGame"));
	}

	[Fact]
	public void LocalizationReadsQuotedCellsAndMergesFiles()
	{
		var localization = new UniLocalization();
		// The two files list their language columns in different orders and both contain HELLO.
		// Quoted cells may hold commas, doubled quotes and line breaks.
		localization.ReadCSV(new[]
		{
			"key,en,ja\r\nHELLO,\"Hello, \"\"friend\"\"\",こんにちは\r\nTWO,\"one\r\ntwo\",二\r\n",
			"key,ja,en\nBYE,さようなら,Bye\nHELLO,x,y\n",
		});

		Assert.Equal("Hello, \"friend\"", localization.GetText("en", "HELLO"));
		Assert.Equal("one\r\ntwo", localization.GetText("en", "TWO"));
		Assert.Equal("二", localization.GetText("ja", "TWO"));
		Assert.Equal("Bye", localization.GetText("en", "BYE"));
		Assert.Equal("さようなら", localization.GetText("ja", "BYE"));
		// For a key found in both files, the first file's text is kept.
		Assert.Equal("こんにちは", localization.GetText("ja", "HELLO"));
	}
}
