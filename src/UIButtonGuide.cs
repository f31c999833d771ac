/*
 * Shows on-screen button prompts for whichever menu, event or potion action applies, drawing each
 * as a key or pad icon with a localized label. Start builds the lookup table of key sprites. The
 * static helpers ask Rewired which bindings player 0 has for an action, preferring the last active
 * controller, and GetButtonSprite turns the first binding into a sprite entry. Each frame Update
 * checks battle state, the title menu, the stop flag and the guidWait timer, then tries the
 * Set...Guid methods in a fixed priority order until one returns true. Those methods fill the
 * buttonGuideSprite slots in order and show or hide the shared ui root.
 */
using System;
using UnityEngine;
using Rewired;
using System.Collections.Generic;
using System.Linq;

public class UIButtonGuide : MonoBehaviour
{
	#region クラス

	[Serializable]
	public class ButtonGuid
	{
		public string action;
		public string description;
	}

	[Serializable]
	public class EventButtonGuid
	{
		[Serializable]
		public class ButtonGuid : global::UIButtonGuide.ButtonGuid
		{
			/// <summary>
			/// -1 means no item is needed. Otherwise the prompt shows only if the inventory holds
			/// at least count of this item: itemID 10 with count 2 is skipped when only one is
			/// held.
			/// </summary>
			public int itemID = -1;
			public int count = 1;
		}
		public string name;
		public string eventName;
		public string spriteName;
		public bool isPeople;
		public bool viewStatus;

		public List<ButtonGuid> guid;
	}

	[Serializable]
	public class TradeButtonGuid
	{
		[Serializable]
		public class ButtonGuid : global::UIButtonGuide.ButtonGuid
		{
			/// <summary>
			/// When true the prompt shows only while UITrade.tradeType equals type; when false it
			/// shows for every trade type.
			/// </summary>
			public bool tradeMode;
			public global::UITrade.TradeType type;
		}

		public List<ButtonGuid> guid;
	}

	[Serializable]
	public class ButtonSprite
	{
		public string name;
		public string sprite;
		public KeyCode keyCode;
		public string joystickName;
		public int size = 1;
		public int joystickID = -1;
	}

	#endregion

	#region 静的メソッド

	/// <summary>
	/// Lists every non-None key bound to action, narrowed to the last active controller when there
	/// is one. Each key gets a leading space and a trailing comma and only the final comma is
	/// trimmed, so keys A and B yield " A, B".
	/// </summary>
	public static string GetKeyCodeText(string action)
	{
		Player playerInput = ReInput.players.GetPlayer(0);
		Controller controller = playerInput.controllers.GetLastActiveController();
		var elementMaps = playerInput.controllers.maps.ElementMapsWithAction(action, false);
		if (controller != null)
		{
			elementMaps = playerInput.controllers.maps.ElementMapsWithAction(controller, action, false);
		}
		string text = string.Empty;
		foreach (var elementMap in elementMaps)
		{
			if (string.Empty + elementMap.keyCode == "None")
			{
				continue;
			}
			text += " " + elementMap.keyCode + ",";
		}
		text = text.TrimEnd(',');
		return text;
	}

	/// <summary>
	/// Same lookup as GetKeyCodeText, but returns the keys as a list and skips element maps whose
	/// keyCode is None.
	/// </summary>
	public static List<KeyCode> GetKeyCodes(string action)
	{
		Player playerInput = ReInput.players.GetPlayer(0);
		Controller controller = playerInput.controllers.GetLastActiveController();
		var elementMaps = playerInput.controllers.maps.ElementMapsWithAction(action, false);
		if (controller != null)
		{
			elementMaps = playerInput.controllers.maps.ElementMapsWithAction(controller, action, false);
		}
		List<KeyCode> list = new List<KeyCode>();
		foreach (var elementMap in elementMaps)
		{
			if (string.Empty + elementMap.keyCode == "None")
			{
				continue;
			}
			list.Add(elementMap.keyCode);
		}
		return list;
	}

	/// <summary>
	/// Returns the raw element maps so callers can read both keyCode and elementIdentifierId.
	/// </summary>
	public static List<ActionElementMap> GetElementMapsWithAction(string action)
	{
		Player playerInput = ReInput.players.GetPlayer(0);
		Controller controller = playerInput.controllers.GetLastActiveController();
		var elementMaps = playerInput.controllers.maps.ElementMapsWithAction(action, false);
		if (controller != null)
		{
			elementMaps = playerInput.controllers.maps.ElementMapsWithAction(controller, action, false);
		}
		return elementMaps.ToList();
	}

	#endregion

	#region メソッド

	public UIButtonGuide.ButtonSprite GetButtonSprite(KeyCode keycode)
	{
		// Find returns the first match, so an inspector-defined entry wins over one that Start
		// generates for the same key. Returns null when nothing matches.
		return buttonSprites.Find(f => f.keyCode == keycode);
	}

	public UIButtonGuide.ButtonSprite GetJoystickButtonSprite(int id)
	{
		return buttonSprites.Find(f => f.joystickID == id);
	}

	/// <summary>
	/// Only the first binding is examined. A real keyCode gives the keyboard sprite, a None keyCode
	/// falls back to the pad entry whose joystickID equals its elementIdentifierId, and no binding
	/// gives null.
	/// </summary>
	public UIButtonGuide.ButtonSprite GetButtonSprite(string action)
	{
		var list = GetElementMapsWithAction(action);
		foreach (var elementMap in list)
		{
			if (string.Empty + elementMap.keyCode != "None")
			{
				return GetButtonSprite(elementMap.keyCode);
			}
			return GetJoystickButtonSprite(elementMap.elementIdentifierId);
		}
		return null;
	}

	#endregion
	
	public UITextMesh text;
	public Transform ui;

	public List<string> peopeleSpriteName;

	public List<EventButtonGuid> eventButtonGuid;
	public List<ButtonGuid> equipmentButtonGuid;
	public List<ButtonGuid> mainMenuButtonGuid;
	public List<ButtonGuid> equipmentSelectButtonGuid;
	public List<ButtonGuid> skillButtonGuid;
	public List<ButtonGuid> optionButtonGuid;
	public List<ButtonGuid> potionButtonGuid;
	public TradeButtonGuid tradeButtonGuid;
	public List<ButtonGuid> saveButtonGuid;
	public List<ButtonGuid> loadButtonGuid;

	public EventObject eventObject;

	public UIMainMenu mainMenu;
	public UIEquipment equipmentMenu;
	public UIEquipment skillMenu;
	public UITitleMenu titleMenu;
	public UISave save;
	public UISave load;
	public UISave titleLoad;
	public UIOption option;
	public UITrade trade;

	[SerializeField]
	Timer guidWait;

	[SerializeField]
	bool		isStopGuid;

	/// <summary>
	/// Filled partly in the inspector and extended by Start, so it must be built before any
	/// GetButtonSprite lookup.
	/// </summary>
	public List<ButtonSprite> buttonSprites;

	/// <summary>
	/// Prompt slots are filled from index 0 up, so this list must hold at least as many slots as
	/// the longest prompt list shown.
	/// </summary>
	public List<UIButtonGuideSprite> buttonGuideSprite;

	// Use this for initialization
	void Start()
	{
		// Inspector entries carry only a name, so their keyCode is set from it via ToEnum before
		// the generated entries are appended.
		buttonSprites.ForEach(b => b.keyCode = b.name.ToEnum<KeyCode>());

		int id = (int)KeyCode.A;
		// 'z' - 'a' is 25, so 26 entries map KeyCode.A..Z to frames 0..25 of icon_keys_alphabet.
		for (int i = 0; i <= 'z' - 'a'; i++)
		{
			ButtonSprite b = new ButtonSprite();
			int n = id + i;
			KeyCode c = (KeyCode)n;
			b.name = c.ToString();
			b.sprite = "icon_keys_alphabet/" + i;
			b.keyCode = c;
			buttonSprites.Add(b);
		}

		var buttonMap = new string[]{
			"A",
			"B",
			"X",
			"Y",
			"Start",
			"Back",
			"LeftBumper",
			"RightBumper",
			"LeftTrigger",
			"RightTrigger",
			"LeftStickButton",
			"RightStickButton",
		 };

		// Index-aligned with buttonMap and with JoystickButton0..11. Each value becomes the
		// joystickID that GetJoystickButtonSprite matches against a Rewired element identifier.
		var joystickButtonMap = new int[]{
			6,
			7,
			8,
			9,
			12,
			13,
			10,
			11,
			4,
			5,
			15,
			16
		};

		id = (int)KeyCode.JoystickButton0;
		// Covers twelve pad buttons, which matches the twelve entries in both arrays.
		for (int i = 0; i <= KeyCode.JoystickButton11 - KeyCode.JoystickButton0; i++)
		{
			ButtonSprite b = new ButtonSprite();
			int n = id + i;
			KeyCode c = (KeyCode)n;
			b.name = c.ToString();
			b.sprite = "icon_buttons_xbox360/" + i;
			b.keyCode = c;
			b.joystickID = joystickButtonMap[i];
			b.joystickName = buttonMap[i];
			buttonSprites.Add(b);
		}

		id = (int)KeyCode.Exclaim;
		// The icon_keys2 frames run on across four KeyCode ranges. Exclaim..Dollar take frames
		// 0..3, Ampersand..Slash start at 4, Colon..At at 14 and LeftBracket..BackQuote at 21;
		// each offset is the sum of the earlier ranges' sizes (4, 10, 7).
		for (int i = 0; i <= 3; i++)
		{
			ButtonSprite b = new ButtonSprite();
			int n = id + i;
			KeyCode c = (KeyCode)n;
			b.name = c.ToString();
			b.sprite = "icon_keys2/" + i;
			b.keyCode = c;
			buttonSprites.Add(b);
		}

		id = (int)KeyCode.Ampersand;
		for (int i = 0; i <= KeyCode.Slash - KeyCode.Ampersand; i++)
		{
			ButtonSprite b = new ButtonSprite();
			int n = id + i;
			KeyCode c = (KeyCode)n;
			b.name = c.ToString();
			b.sprite = "icon_keys2/" + (i + 4);
			b.keyCode = c;
			buttonSprites.Add(b);
		}

		id = (int)KeyCode.Colon;
		for (int i = 0; i <= KeyCode.At - KeyCode.Colon; i++)
		{
			ButtonSprite b = new ButtonSprite();
			int n = id + i;
			KeyCode c = (KeyCode)n;
			b.name = c.ToString();
			b.sprite = "icon_keys2/" + (i + 4 + 10);
			b.keyCode = c;
			buttonSprites.Add(b);
		}

		id = (int)KeyCode.LeftBracket;
		for (int i = 0; i <= KeyCode.BackQuote - KeyCode.LeftBracket; i++)
		{
			ButtonSprite b = new ButtonSprite();
			int n = id + i;
			KeyCode c = (KeyCode)n;
			b.name = c.ToString();
			b.sprite = "icon_keys2/" + (i + 4 + 10 + 7);
			b.keyCode = c;
			buttonSprites.Add(b);
		}

		id = (int)KeyCode.Alpha0;
		// Alpha0..Alpha9 map to frames 0..9 of icon_keys_numbers.
		for (int i = 0; i <= '9' - '0'; i++)
		{
			ButtonSprite b = new ButtonSprite();
			int n = id + i;
			KeyCode c = (KeyCode)n;
			b.name = c.ToString();
			b.sprite = "icon_keys_numbers/" + i;
			b.keyCode = c;
			buttonSprites.Add(b);
		}
		// Starts with the timer finished, so Update does not wait on it before the first prompt.
		isStopGuid = false;
		guidWait.Finish();
	}
	
	// Update is called once per frame
	void Update () {
		// No prompts while a battle is running (isEnded false) or while the title menu is up.
		if (!BattleManager.instance.isEnded)
		{
			DeactiveUI();
			return;
		}

		if (titleMenu.gameObject.activeSelf)
		{
			DeactiveUI();
			return;
		}

		if (isStopGuid)
		{
			if (!UIManager.instance.isAnyActiveMenu)
			{
				DeactiveUI();
				guidWait.StartTimer();

				if (!PlayerManager.isStopping)
				{
					isStopGuid = false;
				}
				return;
			}
		}

		// Moving with no menu open: finish the timer so the next stop shows prompts without
		// waiting, and hide the guide.
		if (!PlayerManager.isStopping && !UIManager.instance.isAnyActiveMenu)
		{
			guidWait.Finish();
			DeactiveUI();
			return;
		}

		// While the timer runs and no menu is open, keep whatever prompts are showing and only
		// tick it.
		if (!guidWait.isFinished && !UIManager.instance.isAnyActiveMenu)
		{
			guidWait.UpdateTimer();
			return;
		}

		// The first setter that returns true owns the guide for this frame. Every setter that
		// fails before it hides the UI.
		if (SetMainMenuGuid()) return;

		if (SetEquipmentGuid()) return;

		if (SetSkillMenuGuid()) return;

		if (SetSaveButtonGuid()) return;

		if (SetLoadButtonGuid()) return;

		if (SetTitleLoadButtonGuid()) return;

		if (SetTradeButtonGuid()) return;

		if (SetOptionButtonGuid()) return;

		if (SetEventButtonGuid()) return;

		if (SetPotionButtonGuid()) return;

		// Nothing applied while stopped, so set the flag and keep prompts hidden until the player
		// moves again.
		if (PlayerManager.isStopping)
		{
			isStopGuid = true;
		}
	}

	void ActiveUI()
	{
		ui.gameObject.SetActive(true);
		// Starts the timer only if it is not already running, so calling this every frame does not
		// keep resetting it.
		if (guidWait.isFinished)
		{
			guidWait.StartTimer();
		}
	}

	void DeactiveUI()
	{
		ui.gameObject.SetActive(false);
		DeactiveButtonGuideSprite();
	}

	void DeactiveButtonGuideSprite()
	{
		buttonGuideSprite.ForEach(f => f.gameObject.SetActive(false));
	}

	bool IsPeopleSprite(string spriteName)
	{
		return peopeleSpriteName.Find(f => f == spriteName) != null;
	}

	bool SetPotionButtonGuid()
	{
		// The potion prompt needs the tile-map player to be visible, health below full and the
		// player standing still.
		if (!PlayerManager.instance.tileMapPlayer.gameObject.activeSelf) return false;
		if (PlayerManager.isFullHealth) return false;
		if (!PlayerManager.isStopping) return false;

		DeactiveButtonGuideSprite();
		SetButtonGuid(potionButtonGuid);
		text.text = string.Empty;

		ActiveUI();

		return true;
	}

	bool SetSkillMenuGuid()
	{
		if (!skillMenu.isActiveAndEnabled)
		{
			DeactiveUI();
			return false;
		}
		DeactiveButtonGuideSprite();
		SetButtonGuid(this.skillButtonGuid);
		text.text = string.Empty;

		ActiveUI();

		return true;
	}

	bool SetMainMenuGuid()
	{
		if (!mainMenu.isActiveAndEnabled)
		{
			DeactiveUI();
			return false;
		}
		DeactiveButtonGuideSprite();
		SetButtonGuid(this.mainMenuButtonGuid);
		text.text = string.Empty;

		ActiveUI();

		return true;
	}

	bool SetEquipmentGuid()
	{
		if (!equipmentMenu.isActiveAndEnabled)
		{
			DeactiveUI();
			return false;
		}
		DeactiveButtonGuideSprite();
		SetButtonGuid(this.equipmentButtonGuid);
		text.text = string.Empty;
		
		ActiveUI();

		return true;
	}

	bool SetTradeButtonGuid()
	{
		if (!trade.isActiveAndEnabled)
		{
			DeactiveUI();
			return false;
		}
		DeactiveButtonGuideSprite();
		// Only shown entries advance i, so the kept prompts pack into slots starting from 0.
		int i = 0;
		foreach (var g in tradeButtonGuid.guid)
		{
			if (g.tradeMode)
			{
				if (g.type != trade.tradeType)
				{
					continue;
				}
			}

			var keyCodes = GetKeyCodes(g.action);
			buttonGuideSprite[i].gameObject.SetActive(true);
			buttonGuideSprite[i].SetGuide(
				GetButtonSprite(g.action),
				GameManager.instance.GetText(g.description)
			);
			i++;
		}
		text.text = string.Empty;

		ActiveUI();

		return true;
	}

	/// <summary>
	/// イベント対象を調べてUIをだす。
	/// </summary>
	/// <returns>イベント対象であればtrue。</returns>
	bool SetEventButtonGuid()
	{
		if (EventManager.isRunEvent)
		{
			text.text = string.Empty;
			DeactiveUI();
			return false;
		}

		if (GameManager.instance.isChangingMap)
		{
			text.text = string.Empty;
			DeactiveUI();
			return false;
		}

		var playerController = PlayerManager.playerController.controller;

		if (playerController.isMoving)
		{
			text.text = string.Empty;
			DeactiveUI();
			return false;
		}

		// With a menu open, returns false without touching the text or the UI.
		if (UIManager.instance.isAnyActiveMenu) return false;

		eventObject = playerController.GetEventObject();
		DeactiveButtonGuideSprite();
		int i = 0;
		if (playerController.SearchEventObject())
		{
			// Matches by event name, or takes any entry with isPeople when the target's sprite is
			// a people sprite. With no match, entry 0 is the default, so eventButtonGuid must not
			// be empty.
			EventButtonGuid guidList = eventButtonGuid.Find(f =>
			{
				return (f.eventName == eventObject.eventName || (IsPeopleSprite(eventObject.characterSprite.spriteName) && f.isPeople == true));
			});
			if (guidList == null)
			{
				guidList = eventButtonGuid[0];
			}
			foreach ( var g in guidList.guid)
			{
				// A skipped entry leaves i unchanged, so later prompts move up a slot.
				if (g.itemID != -1)
				{
					var itemInven = ItemManager.instance.itemInventory;
					if (itemInven.Count(g.itemID) < g.count)
					{
						continue;
					}
				}
				buttonGuideSprite[i].gameObject.SetActive(true);
				buttonGuideSprite[i].SetGuide(
					GetButtonSprite(g.action),
					GameManager.instance.GetText(g.description)
				);
				i++;
			}
			text.text = string.Empty;
			ActiveUI();

			if (guidList.viewStatus)
			{
				PlayerManager.uiPlayerSate.isOpen = true;
			}

			return true;
		}

		text.text = string.Empty;
		DeactiveUI();

		return false;
	}

	bool SetSaveButtonGuid()
	{
		if (!save.isActiveAndEnabled)
		{
			DeactiveUI();
			return false;
		}
		DeactiveButtonGuideSprite();
		SetButtonGuid(this.saveButtonGuid);
		text.text = string.Empty;

		ActiveUI();

		return true;
	}

	bool SetLoadButtonGuid()
	{
		if (!load.isActiveAndEnabled)
		{
			DeactiveUI();
			return false;
		}
		DeactiveButtonGuideSprite();
		SetButtonGuid(this.loadButtonGuid);
		text.text = string.Empty;

		ActiveUI();

		return true;
	}

	bool SetTitleLoadButtonGuid()
	{
		// メニューが閉じてたら処理終了。
		if (!titleLoad.isActiveAndEnabled)
		{
			DeactiveUI();
			return false;
		}
		DeactiveButtonGuideSprite();
		// The title load screen reuses the in-game load prompts.
		SetButtonGuid(this.loadButtonGuid);
		text.text = string.Empty;
		ActiveUI();

		return true;
	}

	bool SetOptionButtonGuid()
	{
		if (!option.isActiveAndEnabled)
		{
			DeactiveUI();
			return false;
		}
		// Returns true without filling any slots. Every earlier setter has already hidden the UI,
		// so the guide stays hidden while options are open and the event and potion prompts are
		// not tried.
		return true;
	}

	/// <summary>
	/// Fills slots 0..n-1 from the list in order. Slots past n stay as the caller's
	/// DeactiveButtonGuideSprite left them, which is hidden.
	/// </summary>
	void SetButtonGuid(List<ButtonGuid> buttonGuid)
	{
		int i = 0;
		foreach (var g in buttonGuid)
		{
			var keyCodes = GetKeyCodes(g.action);
			buttonGuideSprite[i].gameObject.SetActive(true);
			buttonGuideSprite[i].SetGuide(
				GetButtonSprite(g.action),
				GameManager.instance.GetText(g.description)
			);
			i++;
		}
	}
}
