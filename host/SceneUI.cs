// The scene's menus and windows (see Scene.cs). Each menu is an object named after it (UIManager
// finds menus by name) holding its script, a UIBasicMenu and a BasicMenuController; its entries
// are child objects named as the scripts compare them, labelled with a text key.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

static partial class Scene
{
	/// <summary>
	/// Set by BuildUI and read later by BuildPopups and BuildButtonGuide, so those must run after
	/// it is made.
	/// </summary>
	static UIManager uiManager;
	/// <summary>
	/// Set by BuildShop; BuildUI and BuildButtonGuide read its uiTrade afterwards, so BuildShop has
	/// to run before both.
	/// </summary>
	static ShopManager shopManager;
	/// <summary>
	/// Kept by BuildShop only so that BuildUI can add the shop's choice menu to the menus list.
	/// </summary>
	static GameObject shopChoices;

	/// <summary>
	/// Builds each menu under the UIManager and collects its object in one list. Every menu in that
	/// list then gets DisablePlayerControll. Two things must already be done before the button
	/// guide is built: the shop must exist, and every menu it looks up by name must be in the list.
	/// </summary>
	static void BuildUI()
	{
		uiManager = Make<UIManager>("UIManager", root);
		Transform ui = uiManager.transform;
		List<GameObject> menus = new List<GameObject>();
		// The manager holds this same List object, so every later Add is seen through
		// uiManager.menus without assigning it again.
		uiManager.menus = menus;

		// Title
		GameObject title = Obj("UITitleMenu", ui, false);
		UITitleMenu titleMenu = Add<UITitleMenu>(title);
		titleMenu.menu = BasicMenu(title, "UINewGame:NewGame", "Continue", "UITitleLoad:Load", "UIOption:Option", "UICredit:Credit", "Exit");
		TitleLogo logo = Make<TitleLogo>("TitleLogo", title.transform);
		// One title sprite is made for each language in the option list (ja and en), and each is
		// written to the logo's fields through Set.
		Set(logo, "jaTitle", Sprite("TitleJa", logo.transform, "title_ja").gameObject);
		Set(logo, "enTitle", Sprite("TitleEn", logo.transform, "title_en").gameObject);
		menus.Add(title);

		// Name entry
		GameObject newGame = Obj("UINewGame", ui, false);
		UINewGame uiNewGame = Add<UINewGame>(newGame);
		uiNewGame.menu = BasicMenu(newGame, "NewGame");
		// The controller is the one BasicMenu set up on this object; it is fetched here so the
		// name entry can change how cancel behaves.
		uiNewGame.controller = newGame.GetComponent<BasicMenuController>();
		// Submenus reached from another menu set canselBackMenu, while the top-level windows (main
		// menu, choices, confirmation, shop choices) set canselCloseMenu instead.
		uiNewGame.controller.canselBackMenu = true;
		Label("Caption", newGame.transform, "PlayerName");
		uiNewGame.textInput = Make<tk2dUITextInput>("TextInput", newGame.transform);
		// The name entry gets both a tk2d text input and a uGUI InputField, each on its own child.
		uiNewGame.inputField = Make<InputField>("NameField", newGame.transform);
		menus.Add(newGame);

		// Main menu on the map
		GameObject main = Obj("UIMainMenu", ui, false);
		UIMainMenu mainMenu = Add<UIMainMenu>(main);
		mainMenu.menu = BasicMenu(main, "UIEquipment:Equipment", "UISkill:ActiveSkill", "UIFastTravel:FastTravel", "UIQuest:Quest", "UISave:SaveGame", "UIOption:Option", "Title");
		main.GetComponent<BasicMenuController>().canselCloseMenu = true;
		menus.Add(main);

		// The extra entry is added after BasicMenu has built the others. The same flag adds the
		// UIVariables menu further down, so the entry never exists without its menu.
		if (developerMode) Entry(main.transform, "UIVariables", "Variables");

		// Four save lists come from one builder: two in Save mode and two in Load mode. Their
		// names differ so that UIManager can find each one by name.
		menus.Add(SaveMenu("UISave", ui, UISave.Mode.Save).gameObject);
		menus.Add(SaveMenu("UILoad", ui, UISave.Mode.Load).gameObject);
		menus.Add(SaveMenu("UITitleLoad", ui, UISave.Mode.Load).gameObject);
		menus.Add(SaveMenu("UIEndingSave", ui, UISave.Mode.Save).gameObject);
		// One options object serves both the title's and the main menu's "UIOption" entries.
		menus.Add(OptionMenu(ui).gameObject);

		GameObject credit = Obj("UICredit", ui, false);
		Add<UICredit>(credit).menu = BasicMenu(credit, "Return");
		Label("Credits", credit.transform, "CreditText");
		menus.Add(credit);

		// One builder makes both screens; the flag chooses which equipment slots each screen gets.
		menus.Add(EquipmentMenu("UIEquipment", ui, false).gameObject);
		menus.Add(EquipmentMenu("UISkill", ui, true).gameObject);

		GameObject travel = Obj("UIFastTravel", ui, false);
		UIFastTravel fastTravel = Add<UIFastTravel>(travel);
		// ItemRows gives six rows, Row0 to Row5, which the fast-travel script labels with the
		// names from its list.
		fastTravel.menu = ItemRows(travel, 6);
		fastTravel.listTag = "location";
		fastTravel.description = TextMesh("Description", travel.transform);
		fastTravel.useToCloseMenu = true;
		fastTravel.travelSound = "Warp";
		fastTravel.easeTimer.time = 0.5f;
		menus.Add(travel);

		GameObject quests = Obj("UIQuest", ui, false);
		UIQuest quest = Add<UIQuest>(quests);
		quest.menu = ItemRows(quests, 6);
		quest.listTag = "quest";
		quest.description = TextMesh("Description", quests.transform);
		menus.Add(quests);

		// Added only under the same flag as the "UIVariables" entry on the main menu.
		if (developerMode) menus.Add(VariablesMenu(ui).gameObject);

		// The message window and popups are not put in the menus list, so they don't get
		// DisablePlayerControll.
		BuildMessageWindow(ui);
		BuildPopups(ui);
		BuildShop(ui);
		// The shop's screens are menus too (the prompts show over them, routes and play time wait).
		menus.AddRange(new[] { shopChoices, shopManager.uiTrade.gameObject });
		// A shown menu holds the player still.
		foreach (GameObject menu in menus)
			Add<DisablePlayerControll>(menu);
		// BuildButtonGuide runs last because it looks up menus that must already be in the list
		// and reads shopManager.uiTrade.
		BuildPlayerState(ui);
		BuildButtonGuide(ui, titleMenu, mainMenu);
	}

	// A text of a UITextMesh (text and uGUI text driven together; here the tk2d one).
	static UITextMesh TextMesh(string name, Transform parent)
	{
		// Sets no shape scaling, with both scales at one, so the text keeps the size of its tk2d
		// mesh.
		return new UITextMesh { textMesh = Text(name, parent), useShapeScale = false, scale = Vector2.one, shapeScale = Vector2.one };
	}

	// A menu of rows made from code (UIBasicItemMenu): count rows labelled with the item names.
	static UIBasicMenu ItemRows(GameObject g, int count)
	{
		// The menu starts with no entries, and the loop below adds them. For example, count 6
		// gives rows Row0 through Row5.
		UIBasicMenu menu = BasicMenu(g);
		// Every menu built by ItemRows goes back on cancel. EquipmentMenu overrides this
		// afterwards for its picker.
		g.GetComponent<BasicMenuController>().canselBackMenu = true;
		for (int i = 0; i < count; i++) SetTextEntry(g.transform, "Row" + i);
		return menu;
	}

	// A save list: rows made by its factory from a prefab row with the save's details.
	static UISave SaveMenu(string name, Transform ui, UISave.Mode mode)
	{
		// The list starts with no entries, and its rows come from the factory's prefab rather than
		// from children built here.
		GameObject g = Obj(name, ui, false);
		UISave save = Add<UISave>(g);
		save.mode = mode;
		// menuCount is 4, unlike the six rows that ItemRows menus get.
		save.menuCount = 4;
		save.menu = BasicMenu(g);
		g.GetComponent<BasicMenuController>().canselBackMenu = true;
		save.menu.itemFactory = Add<UIBasicMenuFactory>(g);
		GameObject row = Prefab("SaveRow");
		// The prefab row carries the UIMenuItem that the factory is given, plus the save details
		// that SaveDetail links to it.
		UIMenuItem item = Add<UIMenuItem>(row);
		SaveDetail(row, item);
		save.menu.itemFactory.prefab = item;
		save.scrollPrevious = Sprite("ScrollPrevious", g.transform, "arrow_up", false).gameObject;
		save.scrollNext = Sprite("ScrollNext", g.transform, "arrow_down", false).gameObject;
		return save;
	}

	/// <summary>
	/// Fills a save row with one UITextMesh per detail (name, time, play time, location, type,
	/// level) and with groups of sprites made by index.
	/// </summary>
	static UISaveMenuItem SaveDetail(GameObject row, UIMenuItem item)
	{
		UISaveMenuItem detail = Add<UISaveMenuItem>(row);
		detail.menuItem = item;
		detail.playerNameText = TextMesh("Name", row.transform);
		detail.timestampText = TextMesh("Time", row.transform);
		detail.playTimeText = TextMesh("PlayTime", row.transform);
		detail.locationText = TextMesh("Location", row.transform);
		detail.saveTypeText = TextMesh("Type", row.transform);
		detail.levelText = TextMesh("Level", row.transform);
		// Range(0, 3) gives three clear icons, named Clear0 to Clear2, all with the same sprite
		// name.
		detail.clearIcons = Enumerable.Range(0, 3).Select(i => Sprite("Clear" + i, row.transform, "icon_clear", false)).ToList();
		detail.companionIcon = Make<UICompanionIcon>("Companions", row.transform);
		detail.companionIcon.icons = Enumerable.Range(0, 3).Select(i => Sprite("Companion" + i, detail.companionIcon.transform, null, false)).ToList();
		detail.playerEquipmentView = Make<UIPlayerEquipmentView>("Equipment", row.transform);
		// Five equipment sprites, Equipment0 to Equipment4, are made with no sprite name, under
		// the equipment view.
		detail.playerEquipmentView.sprites = Enumerable.Range(0, 5).Select(i => Sprite("Equipment" + i, detail.playerEquipmentView.transform, null, false)).ToList();
		detail.future = Sprite("Future", row.transform, "icon_future", false);
		return detail;
	}

	static UIOption OptionMenu(Transform ui)
	{
		GameObject g = Obj("UIOption", ui, false);
		UIOption option = Add<UIOption>(g);
		// The six entries here are matched below by index: items[0] is taken as Language and
		// items[5] as MusicVolume. Reordering these names without changing the indices puts a
		// value under the wrong entry.
		option.menu = BasicMenu(g, "Language", "Difficulty", "ColorMode", "DisplayMode", "SoundVolume", "MusicVolume");
		g.GetComponent<BasicMenuController>().canselBackMenu = true;
		// Left and right change the values (UIOption), up and down move between them.
		g.GetComponent<BasicMenuController>().useShift = false;
		// Language, difficulty and display mode get value lists here; ColorMode gets no list, only
		// a value label.
		option.languages = new List<string> { "en", "ja" };
		option.difficulty = new List<string> { "Easy", "Normal", "Hard" };
		option.displayModeList = new List<string> { "Window", "FullScreen" };
		option.languageType = Label("LanguageValue", option.menu.items[0].transform, "");
		option.difficultyType = Label("DifficultyValue", option.menu.items[1].transform, "");
		option.colorMode = Label("ColorModeValue", option.menu.items[2].transform, "");
		option.displayMode = Label("DisplayModeValue", option.menu.items[3].transform, "");
		// The two volume entries hold scrollbars instead of text labels. ScreenView prints a
		// scrollbar's value as a bar.
		option.sound = Make<tk2dUIScrollbar>("SoundBar", option.menu.items[4].transform);
		option.music = Make<tk2dUIScrollbar>("MusicBar", option.menu.items[5].transform);
		return option;
	}

	// The equipment (or skill) screen: the slots, the items in them, and the item picker.
	static UIEquipment EquipmentMenu(string name, Transform ui, bool skill)
	{
		GameObject g = Obj(name, ui, false);
		UIEquipment equipment = Add<UIEquipment>(g);
		equipment.skill = skill;
		// Each slot is a string array: s[1] says whether it is a skill slot, and s[0] names the
		// entry. With skill true, only slots whose s[1] ends in "skill" are kept; with skill
		// false, only the rest are kept. This puts each slot on exactly one of the two screens.
		string[][] slots = EquipmentSlots.Where(s => s[1].EndsWith("skill") == skill).ToArray();
		equipment.menu = BasicMenu(g, slots.Select(s => s[0]).ToArray());
		g.GetComponent<BasicMenuController>().canselBackMenu = true;

		GameObject items = Obj("EquipmentItems", g.transform);
		equipment.equipmentItem = Add<UIBasicMenu>(items);
		// The list of equipped items starts taking no input; it is only filled from its factory's
		// prefab row.
		equipment.equipmentItem.isEnabled = false;
		equipment.equipmentItem.itemFactory = Add<UIBasicMenuFactory>(items);
		GameObject row = Prefab("EquipmentRow");
		Add<UIMenuItem>(row);
		// The prefab row's label is a child that holds a tk2dTextMesh for UIMenuItemSetText to
		// write.
		UIMenuItemSetText setText = Make<UIMenuItemSetText>("Label", row.transform);
		setText.textMesh = Add<tk2dTextMesh>(setText.gameObject);
		equipment.equipmentItem.itemFactory.prefab = row.GetComponent<UIMenuItem>();

		GameObject select = Obj("UIEquipmentItemSelect", g.transform, false);
		UIEquipmentItemSelect itemSelect = Add<UIEquipmentItemSelect>(select);
		itemSelect.menu = ItemRows(select, 6);
		itemSelect.menu.isEnabled = false;
		itemSelect.controller = select.GetComponent<BasicMenuController>();
		// This has to come after ItemRows, which set canselBackMenu to true; here the picker turns
		// it off.
		itemSelect.controller.canselBackMenu = false;
		itemSelect.uiEquipment = equipment;
		itemSelect.description = TextMesh("Description", select.transform);
		// The picker and the screen point at each other: uiEquipment on one side and itemSelect on
		// the other.
		equipment.itemSelect = itemSelect;
		return equipment;
	}

	static UIVariablesController VariablesMenu(Transform ui)
	{
		GameObject g = Obj("UIVariables", ui, false);
		UIVariablesController variables = Add<UIVariablesController>(g);
		variables.variablesIndex = -1;
		variables.menu = BasicMenu(g);
		g.GetComponent<BasicMenuController>().canselBackMenu = true;
		variables.menu.itemFactory = Add<UIBasicMenuFactory>(g);
		GameObject row = Prefab("SwitchRow");
		Add<UIMenuItem>(row);
		Add<tk2dUIToggleButton>(row);
		// Each row prefab holds a toggle button, which ScreenView.PrintMenus reports as on or off.
		variables.menu.itemFactory.prefab = row.GetComponent<UIMenuItem>();
		variables.scrollableArea = Make<tk2dUIScrollableArea>("Scroll", g.transform);
		variables.textMesh = Text("Title", g.transform);
		return variables;
	}

	static void BuildMessageWindow(Transform ui)
	{
		UIMessageWindowController messages = Make<UIMessageWindowController>("UIMessageWindow", ui);
		messages.window = Obj("Window", messages.transform, false);
		messages.textMesh = Text("Text", messages.window.transform);
		messages.face = Sprite("Face", messages.window.transform, null, false);
		messages.backgrounds = new List<GameObject> { Sprite("Window", messages.window.transform, "window").gameObject, Sprite("Dim", messages.window.transform, "dim").gameObject };
		// There are three window positions, top to bottom. Position 2 picks the third, (0, -1.2,
		// 0), so the window starts at the bottom.
		messages.positions = new List<Vector3> { new Vector3(0, 1.2f, 0), new Vector3(0, 0, 0), new Vector3(0, -1.2f, 0) };
		messages.position = 2;

		// Choices: rows labelled from code, named by their index when shown.
		GameObject choices = Obj("Choices", messages.transform, false);
		messages.choices = Add<UIBasicMenu>(choices);
		// This controller is added by hand rather than through BasicMenu, so its menu link is set
		// on the next line.
		BasicMenuController choicesController = Add<BasicMenuController>(choices);
		choicesController.menu = messages.choices;
		choicesController.canselCloseMenu = true;
		// There are four choice rows, named "0" to "3".
		for (int i = 0; i < 4; i++) SetTextEntry(choices.transform, i.ToString());

		GameObject confirmation = Obj("Confirmation", messages.transform, false);
		messages.confirmation = Add<UIConfirmation>(confirmation);
		messages.confirmation.menu = BasicMenu(confirmation, "Yes", "No");
		confirmation.GetComponent<BasicMenuController>().canselCloseMenu = true;
		messages.confirmation.textMesh = Text("Text", confirmation.transform);

		messages.inputNumbers = Make<UIInputNumbers>("InputNumbers", messages.transform, false);
		messages.inputNumbers.textMesh = Text("Text", messages.inputNumbers.transform);
		// The number input has two digits.
		messages.inputNumbers.digits = 2;
	}

	static void BuildPopups(Transform ui)
	{
		UIPopupMessageController popups = Make<UIPopupMessageController>("PopupMessages", ui);
		popups.spacing = new Vector2(0, -0.2f);
		popups.sortTime = 0.2f;
		GameObject prefab = Prefab("PopupMessage");
		UIPopupMessage message = Add<UIPopupMessage>(prefab);
		message.textMesh = Text("Text", prefab.transform);
		message.iconSprite = Sprite("Icon", prefab.transform);
		popups.prefab = message;
		// The controller is handed to the manager here, which is why uiManager must exist before
		// this runs.
		uiManager.popupMessageController = popups;
	}
}

static partial class Scene
{
	// The shop: the buy/sell choices that a shop event opens, and the trade screen.
	static void BuildShop(Transform ui)
	{
		// The ShopManager sits under root, while its screens sit under the UI.
		ShopManager shop = Make<ShopManager>("ShopManager", root);
		shopManager = shop;

		GameObject choices = Obj("UIShopChoices", ui, false);
		UIShopChoicesMenu choicesMenu = Add<UIShopChoicesMenu>(choices);
		choicesMenu.menu = BasicMenu(choices, "Buy", "Sell", "End:Cancel");
		choices.GetComponent<BasicMenuController>().canselCloseMenu = true;
		// The choice menu reaches the shop through Set by field name, while uiTrade below is
		// assigned directly.
		Set(shop, "choicesMenu", choicesMenu);
		shopChoices = choices;

		GameObject tradeObject = Obj("UITrade", ui, false);
		UITrade trade = Add<UITrade>(tradeObject);
		TradeController tradeController = Add<TradeController>(tradeObject);
		tradeController.trade = trade;
		tradeController.tradeSound = "Trade";
		tradeController.buySound = "Buy";
		tradeController.sellSound = "Sell";
		tradeController.notSound = "Cancel";
		trade.goldValueText = TextMesh("Gold", tradeObject.transform);
		trade.totalValueText = TextMesh("Total", tradeObject.transform);
		// There is one list per trade type, and the type is written into both the list and each of
		// its rows.
		trade.buyList = TradeList("BuyList", trade, ShopManager.TradeInfo.TradeType.Buy);
		trade.sellList = TradeList("SellList", trade, ShopManager.TradeInfo.TradeType.Sell);
		shop.uiTrade = trade;

	}

	/// <summary>
	/// Unlike the save and equipment lists, the six rows, Row0 to Row5, are built here as children,
	/// with no factory. Each row links to the trade, to its own UIMenuItem and to the list's type.
	/// </summary>
	static UITradeList TradeList(string name, UITrade trade, ShopManager.TradeInfo.TradeType type)
	{
		GameObject g = Obj(name, trade.transform);
		UITradeList list = Add<UITradeList>(g);
		list.trade = trade;
		list.tradeType = type;
		list.menu = Add<UIBasicMenu>(g);
		// TradeListController drives the list's menu and reads the list through tradeList.
		list.controller = Add<TradeListController>(g);
		list.controller.menu = list.menu;
		list.controller.tradeList = list;
		list.controller.pressInput = true;
		// A held direction repeats after half a second, ten times a second (as the menus do).
		list.controller.pressStart.time = 0.5f;
		list.controller.pressDelay.time = 0.1f;
		for (int i = 0; i < 6; i++)
		{
			UIMenuItem row = Make<UIMenuItem>("Row" + i, g.transform);
			UITradeItem item = Add<UITradeItem>(row.gameObject);
			item.trade = trade;
			item.menuItem = row;
			item.tradeType = type;
			item.textMesh = TextMesh("Name", row.transform);
			item.priceTextMesh = TextMesh("Price", row.transform);
		}
		return list;
	}

	// The player's status panel (UITab) shown on the map: XP, gold.
	static void BuildPlayerState(Transform ui)
	{
		UITab tab = Make<UITab>("PlayerState", ui);
		Set(tab, "_tabName", "PlayerState");
		// The tab's contents start in a child object, which the tab is given through Set by field
		// name.
		Transform contents = Obj("Contents", tab.transform, false).transform;
		Set(tab, "_contents", contents);
		UIXPBar xp = Make<UIXPBar>("XPBar", contents);
		Set(xp, "bar", Add<tk2dUIProgressBar>(xp.gameObject));
		Set(xp, "textMesh", TextMesh("XP", xp.transform));
		UIGold gold = Make<UIGold>("Gold", contents);
		gold.textMesh = TextMesh("Text", gold.transform);
		// The finished tab is handed to the scene's playerManager through Set.
		Set(playerManager, "_uiPlayerState", tab);
	}

	// The button prompts: which keys do what in each menu and in front of an event.
	static void BuildButtonGuide(Transform ui, UITitleMenu titleMenu, UIMainMenu mainMenu)
	{
		UIButtonGuide guide = Make<UIButtonGuide>("ButtonGuide", ui);
		guide.ui = Obj("Prompts", guide.transform, false).transform;
		guide.text = TextMesh("Text", guide.ui);
		// Four prompts, Prompt0 to Prompt3, are made; each has an icon and a label.
		guide.buttonGuideSprite = Enumerable.Range(0, 4).Select(i =>
		{
			UIButtonGuideSprite sprite = Make<UIButtonGuideSprite>("Prompt" + i, guide.ui, false);
			sprite.sprite = Sprite("Icon", sprite.transform);
			sprite.text = TextMesh("Label", sprite.transform);
			// The uGUI Text lets the label's UITextMesh drive both texts. ScreenView prints it
			// only when no tk2d text beside it shows the same words.
			sprite.text.uGUIText = Make<Text>("Text", sprite.transform);
			return sprite;
		}).ToList();
		// guidWait gets a one-second Timer, set by field name.
		Set(guide, "guidWait", new Timer { time = 1f });
		guide.titleMenu = titleMenu;
		guide.mainMenu = mainMenu;
		// These lookups depend on the menu names given above, such as "UIEquipment" and "UISave".
		guide.equipmentMenu = uiManager.GetMenu("UIEquipment").GetComponent<UIEquipment>();
		guide.skillMenu = uiManager.GetMenu("UISkill").GetComponent<UIEquipment>();
		guide.save = uiManager.GetMenu("UISave").GetComponent<UISave>();
		guide.load = uiManager.GetMenu("UILoad").GetComponent<UISave>();
		guide.titleLoad = uiManager.GetMenu("UITitleLoad").GetComponent<UISave>();
		guide.option = uiManager.GetMenu("UIOption").GetComponent<UIOption>();
		// shopManager is read here, which is why BuildShop must run first.
		guide.trade = shopManager.uiTrade;
		guide.peopeleSpriteName = new List<string> { "villager", "merchant", "priest", "elder", "walker" };
		// Each string is an action and a text key joined by a colon, split by Guides.
		guide.mainMenuButtonGuid = Guides("Use:Guide_Select", "Menu:Guide_Back");
		guide.equipmentButtonGuid = Guides("Use:Guide_Select", "Action:Guide_Remove", "Menu:Guide_Back");
		guide.equipmentSelectButtonGuid = Guides("Use:Guide_Equip", "Menu:Guide_Back");
		guide.skillButtonGuid = Guides("Use:Guide_Select", "Action:Guide_Remove", "Menu:Guide_Back");
		guide.optionButtonGuid = Guides("Move Horizontal:Guide_Change", "Menu:Guide_Back");
		guide.potionButtonGuid = Guides("Quick Use:Guide_Potion");
		guide.saveButtonGuid = Guides("Use:Guide_Save", "Action:Guide_Delete", "Menu:Guide_Back");
		guide.loadButtonGuid = Guides("Use:Guide_Load", "Action:Guide_Delete", "Menu:Guide_Back");
		// The two "Use" entries differ only in their trade type, Buy or Sell; only the back entry
		// is without tradeMode.
		guide.tradeButtonGuid = new UIButtonGuide.TradeButtonGuid { guid = new List<UIButtonGuide.TradeButtonGuid.ButtonGuid>
		{
			new UIButtonGuide.TradeButtonGuid.ButtonGuid { action = "Use", description = "Buy", tradeMode = true, type = UITrade.TradeType.Buy },
			new UIButtonGuide.TradeButtonGuid.ButtonGuid { action = "Use", description = "Sell", tradeMode = true, type = UITrade.TradeType.Sell },
			new UIButtonGuide.TradeButtonGuid.ButtonGuid { action = "Menu", description = "Guide_Back" },
		} };
		// Each entry is built from a name, an event name, a flag for people and guide strings. In
		// "Action:Guide_Cut:488:1", the third field becomes itemID 488 and the fourth becomes
		// count 1.
		guide.eventButtonGuid = new List<UIButtonGuide.EventButtonGuid>
		{
			EventGuide("default", "", false, "Use:Guide_Check"),
			EventGuide("people", "", true, "Use:Guide_Talk"),
			EventGuide("savepoint", "savepoint", false, "Use:Guide_Save"),
			EventGuide("spiderweb", "spiderweb", false, "Action:Guide_Cut:488:1"),
		};
		uiManager.buttonGuide = guide;
	}

	/// <summary>
	/// Each string must hold at least one colon; a string without one leaves p[1] out of range and
	/// throws IndexOutOfRangeException. For example, "Menu:Guide_Back" gives action "Menu" and
	/// description "Guide_Back", and any fields past the second are ignored.
	/// </summary>
	static List<UIButtonGuide.ButtonGuid> Guides(params string[] guides)
	{
		return guides.Select(g => g.Split(':')).Select(p => new UIButtonGuide.ButtonGuid { action = p[0], description = p[1] }).ToList();
	}

	/// <summary>
	/// This extends the Guides format with two optional numeric fields. When there are fewer than
	/// three fields, itemID is -1, and when there are fewer than four, count is 1. A non-numeric
	/// third or fourth field makes int.Parse throw FormatException.
	/// </summary>
	static UIButtonGuide.EventButtonGuid EventGuide(string name, string eventName, bool isPeople, params string[] guides)
	{
		return new UIButtonGuide.EventButtonGuid
		{
			name = name,
			eventName = eventName,
			isPeople = isPeople,
			guid = guides.Select(g => g.Split(':')).Select(p => new UIButtonGuide.EventButtonGuid.ButtonGuid { action = p[0], description = p[1], itemID = p.Length > 2 ? int.Parse(p[2]) : -1, count = p.Length > 3 ? int.Parse(p[3]) : 1 }).ToList(),
		};
	}
}
