using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Xunit;

/// <summary>
/// Jobs 7 (main menu and equipment), 8 (shop and trade) and 11 (fast travel, quests, credits),
/// each run from the start, and the item, shop and equipment rules they rest on.
/// </summary>
public class MenuTests
{
	// ---- from the start ----

	static readonly string[] NewGame = { "press Use", "wait 10", "type Hero", "press Use", "wait 3s", "press Use", "wait 30", "press Use", "wait 30" };

	static string[] Step(string axis, int value)
	{
		return new[] { "axis " + axis + " " + value, "wait 3", "axis " + axis + " 0", "wait 25" };
	}

	static string[] Steps(params string[][] steps)
	{
		return steps.SelectMany(s => s).ToArray();
	}

	static string[] Down { get { return Step("Move Vertical", -1); } }
	static string[] Up { get { return Step("Move Vertical", 1); } }
	static string[] Right { get { return Step("Move Horizontal", 1); } }

	// What each `screen` printed, in order.
	static string[] Screens(string output)
	{
		return output.Split(new[] { "> screen\n" }, StringSplitOptions.None).Skip(1).ToArray();
	}

	static string Line(string screen, string start)
	{
		return screen.Split('\n').Select(l => l.Trim()).First(l => l.StartsWith(start));
	}

	static int Gold(string screen)
	{
		return int.Parse(Regex.Match(screen, @", gold (\d+)").Groups[1].Value);
	}

	static int Count(string screen, string item)
	{
		Match m = Regex.Match(Line(screen, "items:"), "[:,] " + item + @" (\d+)");
		return m.Success ? int.Parse(m.Groups[1].Value) : 0;
	}

	[Fact]
	public void MainMenuEquipsAndRemovesTheWeaponWithTheStatsShown()
	{
		string output = HostRun.Run(Steps(NewGame, new[] { "screen", "press Menu", "wait 10", "press Use", "wait 10", "press Use", "wait 10", "screen" },
			Down, new[] { "press Use", "wait 10", "screen", "press Action", "wait 10", "screen" }));
		string[] screens = Screens(output);

		Assert.Equal("equipped: sword, buckler", Line(screens[0], "equipped:"));
		Assert.Contains("damage 5-9, block 0.15", Line(screens[0], "stats:"));
		// Weapon slot chosen: the picker lists the weapons held.
		Assert.Contains("UIEquipment/UIEquipmentItemSelect: > sword \"Sword\" | flail \"Flail\"", screens[1]);
		// The item under the cursor is described, with what it gives.
		Assert.Contains("UIEquipmentItemSelect/Description: \"Sword.\\nDamage 3 - 5", screens[1]);
		Assert.Equal("equipped: flail, buckler", Line(screens[2], "equipped:"));
		Assert.Contains("damage 6-12", Line(screens[2], "stats:"));
		Assert.Contains("sword \"Flail\" | buckler \"Buckler\"", Line(screens[2], "UIManager/UIEquipment/EquipmentItems"));
		// Action empties the slot under the cursor.
		Assert.Equal("equipped: buckler", Line(screens[3], "equipped:"));
		Assert.Contains("damage 2-4", Line(screens[3], "stats:"));
		Assert.Contains("sword \"Weapon\" | buckler \"Buckler\"", Line(screens[3], "UIManager/UIEquipment/EquipmentItems"));
	}

	[Fact]
	public void ShopEventBuysAndSellsForGold()
	{
		string[] talk = { "press Use", "wait 30", "press Use", "wait 30" };
		string output = HostRun.Run(Steps(NewGame, Up, Up, Up, Up, Up, Right, Right, Up, talk,
			new[] { "press Use", "wait 30", "screen" }, Down, Down, Down, new[] { "press Use", "wait 10", "screen" },
			Up, Up, Up, Right, new[] { "press Use", "wait 10", "screen", "press Menu", "wait 30", "press Use", "wait 30" }, talk,
			Down, new[] { "press Use", "wait 30", "press Use", "wait 10", "screen" }));
		string[] screens = Screens(output);
		int gold = Gold(screens[0]);
		int potions = Count(screens[0], "potion");

		Assert.Contains("UIManager/UITrade/BuyList: > potion", screens[0]);
		// The flail costs 80: refused, nothing changes.
		Assert.Contains("> flail \"Flail (1) x 1 \"", screens[1]);
		Assert.Contains("[sound] Cancel", output);
		Assert.Equal(gold, Gold(screens[1]));
		Assert.Equal(1, Count(screens[1], "flail"));
		// Right adds a second potion to the basket: 2 x 20 paid.
		Assert.Equal(gold - 40, Gold(screens[2]));
		Assert.Equal(potions + 2, Count(screens[2], "potion"));
		// Sold back one for 10; the sell list holds only what the shop pays for.
		string sell = Line(screens[3], "UIManager/UITrade/SellList:");
		Assert.StartsWith("UIManager/UITrade/SellList: > potion", sell);
		Assert.DoesNotContain("gold", sell);
		Assert.Equal(gold - 30, Gold(screens[3]));
		Assert.Equal(potions + 1, Count(screens[3], "potion"));
	}

	[Fact]
	public void CreditsFastTravelAndQuestsOpenFromTheMenus()
	{
		string[] title = Steps(Down, Down, Down, Down, new[] { "press Use", "wait 10", "screen", "press Use", "wait 10" }, Up, Up, Up, Up);
		// The quest list opened while empty, then travel.
		string[] travel = Steps(new[] { "press Menu", "wait 10" }, Down, Down, Down, new[] { "press Use", "wait 10", "press Menu", "wait 10" }, Up, new[] { "press Use", "wait 10" }, Down, new[] { "screen", "press Use", "wait 2s", "screen" });
		// In the village the priest gives a letter, which the quest list shows, selected and described.
		string[] quest = Steps(Right, Right, Right, Up, Up, new[] { "press Use", "wait 30", "press Use", "wait 2s", "press Use", "wait 3s", "press Menu", "wait 10" }, Down, new[] { "press Use", "wait 10", "screen" });
		string output = HostRun.Run(Steps(title, NewGame, travel, quest));
		string[] screens = Screens(output);

		Assert.Contains("UICredit/Credits: \"A 2D action RPG. Thanks for playing!\"", screens[0]);
		Assert.Contains("UIManager/UIFastTravel: field_location \"Green Field\" | > village_location \"Village\"", screens[1]);
		Assert.Contains("UIFastTravel/Description: \"A quiet village.\"", screens[1]);
		Assert.StartsWith("map 1 \"Village\", player at tile (1, 4)", screens[2].Split('\n')[1]);
		Assert.DoesNotContain("holding", screens[2]);
		// The priest's equip command (319) has the player hold out the letter just given.
		Assert.EndsWith(", holding letter", screens[3].Split('\n')[1]);
		Assert.Contains("UIManager/UIQuest: > letter \"Letter\"", screens[3]);
		Assert.Contains("UIQuest/Description: \"A letter for the elder.\"", screens[3]);
	}

	// ---- in-process, on the scene that the start builds, after a new game ----

	static int Id(string name)
	{
		return ItemManager.instance.GetItemID(name);
	}

	[Fact]
	public void TradingRefusesAShortPurseAndOtherwiseMovesGoldAndItems()
	{
		HostRun.InNewGame(() =>
		{
			ItemInventory bag = ItemManager.instance.itemInventory;
			ShopManager shop = ShopManager.instance;
			bag.SetGold(50);
			bag.SetItem("potion", 3);

			// The flail costs 80: bought one by one (UIShop), refused before anything changes; an
			// empty basket is refused too.
			Assert.False(shop.Buy(Id("flail"), 1));
			Assert.Equal(50, bag.gold);
			Assert.Equal(0, bag.Count(Id("flail")));
			Assert.False(shop.Trading(new List<ShopManager.TradeInfo>()));

			// A bomb (30) bought with two potions (2 x 10) sold: 10 paid in all.
			List<ShopManager.TradeInfo> basket = ShopManager.GetTradeInfo(new[] { Id("bomb") }, new[] { 1 }, ShopManager.TradeInfo.TradeType.Buy);
			basket.AddRange(ShopManager.GetTradeInfo(new[] { Id("potion") }, new[] { 2 }, ShopManager.TradeInfo.TradeType.Sell));
			Assert.Equal(-10, ShopManager.TradingPrice(basket));
			Assert.True(shop.Trading(basket));
			Assert.Equal(40, bag.gold);
			Assert.Equal(1, bag.Count(Id("bomb")));
			Assert.Equal(1, bag.Count(Id("potion")));

			// One at a time (UIShop): a sale pays the sell price; what is not held can't be sold.
			Assert.True(shop.Sell(Id("potion"), 1));
			Assert.False(bag.Exists(Id("potion")));
			Assert.False(shop.Sell(Id("potion"), 1));
			Assert.True(shop.Buy(Id("meat"), 1));
			Assert.Equal(50 - 5, bag.gold);

			// A sale in the basket pays toward a buy added after it: with 15 gold and a bomb sold
			// for 15, a bomb (30) can go in.
			basket = ShopManager.GetTradeInfo(new[] { Id("bomb") }, new[] { 1 }, ShopManager.TradeInfo.TradeType.Sell);
			bag.SetGold(15);
			Assert.NotNull(ShopManager.ChangeBuyItem(ref basket, Id("bomb"), 1, true, false));
		});
	}

	[Fact]
	public void StacksAndBasketsStopAtTheItemsMaximum()
	{
		HostRun.InNewGame(() =>
		{
			ItemInventory bag = ItemManager.instance.itemInventory;
			bag.SetGold(1000);
			bag.SetItem("potion", 12);

			// The bag size (15) caps a stack; gold has its own cap by its tag.
			ItemInventory.ChangeInfo added = bag.AddItem(Id("potion"), 6);
			Assert.Equal(15, bag.Count(Id("potion")));
			Assert.Equal(3, added.value);
			Assert.Equal(3, added.over);
			Assert.True(bag.IsMaximum(Id("potion")));
			bag.ChangeGold(200000);
			Assert.Equal(99999, bag.gold);
			bag.SetGold(1000);

			// A basket can't buy past the room left (2 of 15 with 13 held) nor sell more than held.
			bag.SetItem("potion", 13);
			var basket = new List<ShopManager.TradeInfo>();
			for (int i = 0; i < 3; i++) ShopManager.ChangeBuyItem(ref basket, Id("potion"), 1, true, false);
			Assert.Equal(2, basket.Single().count);
			bag.SetItem("bomb", 1);
			ShopManager.ChangeSellItem(ref basket, Id("bomb"), 1);
			Assert.Null(ShopManager.ChangeSellItem(ref basket, Id("bomb"), -1));
			ShopManager.ChangeSellItem(ref basket, Id("bomb"), 1);
			Assert.Equal(1, ShopManager.ChangeSellItem(ref basket, Id("bomb"), 1).count);

			// Removing more than held empties the stack.
			Assert.True(bag.RemoveItem(Id("potion"), 20).isEmpty);
			Assert.False(bag.Exists(Id("potion")));
		});
	}

	[Fact]
	public void EquippingAddsTheItemsStatsAndRemovingOrSellingTakesThemAway()
	{
		HostRun.InNewGame(() =>
		{
			PlayerManager player = PlayerManager.instance;
			ItemInventory bag = ItemManager.instance.itemInventory;
			var events = new List<bool>();
			player.OnEquipment += events.Add;
			player.InitializeState();
			int health = player.playerState.totalMaxHealth;
			bag.AddItem("leather_cap", 1);
			bag.AddItem("leather_armor", 1);

			player.Equipment("Head", Id("leather_cap"));
			player.Equipment("Chest", Id("leather_armor"));
			Assert.Equal(health + 30, player.playerState.totalMaxHealth);
			Assert.Equal(0.1f, player.playerState.totalFireResist, 3);
			player.playerState.health = health + 30;

			// Taken off: the health above the new maximum is lost.
			player.Equipment("Head", -1);
			Assert.Equal(health + 20, player.playerState.totalMaxHealth);
			Assert.Equal(health + 20, player.playerState.health);
			Assert.Equal(new[] { true, true, false }, events);

			// Sold while worn: the slot is emptied when the state is rebuilt.
			Assert.True(ShopManager.instance.Sell(Id("leather_armor"), 1));
			player.InitializeState();
			Assert.Equal(-1, player.equipment.chest);
			Assert.Equal(health, player.playerState.totalMaxHealth);
		});
	}
}
