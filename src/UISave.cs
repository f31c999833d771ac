/*
 * Handles the save, load and delete slot menu. CreateList builds the save states for the current
 * mode, and a window of menuCount rows shows them, starting at list entry index. Moving past the
 * top or bottom row shifts index by one or by menu.shift, clamped so the window stays inside the
 * list. FixedUpdate redraws the rows every physics step. Using a row saves, overwrites after a
 * confirmation, or loads. The Action button asks to delete the selected save. While a confirmation
 * window is open the menu is disabled, and it is re-enabled 0.2 s after the answer.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Rewired;

public class UISave : MonoBehaviour
{
	public UIBasicMenu menu;
	public int index;
	public int menuCount;
	public GameObject scrollPrevious;
	public GameObject scrollNext;
	public bool isUsingItem;
	public UISaveMenuItem detail;
	public bool resetIndex;
	public enum Mode
	{
		Save,
		Load,
		Delete
	}
	public Mode mode;

	public string saveSound
	{
		get
		{
			return "AA2SE_Skill";
		}
	}

	public string loadSound
	{
		get
		{
			return "AA2SE_Item";
		}
	}

	public string deleteSound
	{
		get
		{
			return "AA2SE_Attack1";
		}
	}


	void UseItem(UIMenuItem item)
	{
		if (item == null)
		{
			return;
		}
		if (!isUsingItem)
		{
			return;
		}
		if (!menu.isEnabled)
		{
			return;
		}
		string name = item.name;
		// The "NEW SAVE" row, or a row with an empty name, writes a new save only in Save mode. A
		// named row loads in Load mode or overwrites after confirmation in Save mode. Delete mode
		// does nothing on use.
		if (item.name == "NEW SAVE" || item.name == string.Empty)
		{
			switch (mode)
			{
				case Mode.Load:
					break;
				case Mode.Save:
					Save(name);
					break;
				case Mode.Delete:
					break;
			}
		}
		else
		{
			switch (mode)
			{
				case Mode.Load:
					Load(name);
					break;
				case Mode.Save:
					// Kept so that OnConfirmation knows which file to overwrite.
					saveFileName = name;
					UIMessageWindowController.ShowConfirmationWindow(OnConfirmation, OnCancel, "Save");
					menu.menu.isEnabled = false;
					break;
				case Mode.Delete:
					break;
			}
		}
	}

	void _DelayActive()
	{
		menu.menu.isEnabled = true;
	}

	/// <summary>
	/// Restarting the invoke leaves one pending re-enable, timed 0.2 s after the last call.
	/// </summary>
	void DelayActive()
	{
		if (IsInvoking("_DelayActive"))
		{
			CancelInvoke("_DelayActive");
		}
		Invoke("_DelayActive", 0.2f);
	}

	void OnConfirmation(UIConfirmation confirmation)
	{
		if (confirmation.type == UIConfirmation.Type.Yes)
		{
			SaveOverWrite(saveFileName);
			DelayActive();
		}
		else
		{
			DelayActive();
		}
	}

	void OnCancel(UIConfirmation confirmation)
	{
		DelayActive();
	}
		
	/// <summary>
	/// "No" re-enables at once; "Yes" checks the selection and isUsingItem again before deleting.
	/// </summary>
	void OnConfirmationSaveDelete(UIConfirmation confirmation)
	{
		if (confirmation.type == UIConfirmation.Type.No)
		{
			menu.menu.isEnabled = true;
			return;
		}
		UIMenuItem item = menu.selectedItem;
		if (item == null)
		{
			menu.menu.isEnabled = true;
			return;
		}
		if (!isUsingItem) 
		{
			menu.menu.isEnabled = true;
			return;
		}
		string name = item.name;
		Delete(name);
		DelayActive();
	}

	void OnCancelSaveDelete(UIConfirmation confirmation)
	{
		DelayActive();
	}

	void EndMenu()
	{
		gameObject.SetActive(false);
		isUsingItem = false;	
	}
	void NewGame(string playerName)
	{
		Singleton<GameManager>.instance.NewGame(playerName);
		menu.menu.isEnabled = false;
		isUsingItem = true;
		float time = Singleton<ScreenEffectManager>.instance.fadeTime;
		// The panel is hidden only after the screen fade time, and the menu stays locked until
		// then.
		Invoke("EndMenu", time);
	}

	void Load(string name)
	{
		Singleton<GameManager>.instance.PlaySound(loadSound);
		GameManager.Load(name, string.Empty);
		menu.menu.isEnabled = false;
		isUsingItem = true;
		float time = Singleton<ScreenEffectManager>.instance.fadeTime;
		Invoke("EndMenu", time);
	}

	/// <summary>
	/// Deletes the chosen file, writes a fresh save and rebuilds the list.
	/// </summary>
	void SaveOverWrite(string name)
	{
		Singleton<GameManager>.instance.PlaySound(saveSound);
		GameManager.DeleteSave(name);
		GameManager.Save();
		RefreshMenu();
	}

	void Save(string name)
	{
		Singleton<GameManager>.instance.PlaySound(saveSound);
		GameManager.Save();
		RefreshMenu();
	}

	void Delete(string name)
	{
		Singleton<GameManager>.instance.PlaySound(deleteSound);
		GameManager.DeleteSave(name);
		RefreshMenu();
	}

	void SaveDelete(InputActionEventData eventData)
	{
		UIMenuItem item = menu.selectedItem;
		if (item == null)
		{
			return;
		}
		if (!isUsingItem)
		{
			return;
		}
		// The "NEW SAVE" row and empty rows cannot be deleted.
		if (item.name == "NEW SAVE" || item.name == string.Empty)
		{
			return;
		}
		UIMessageWindowController.ShowConfirmationWindow(OnConfirmationSaveDelete, OnCancelSaveDelete, "Delete");
		menu.menu.isEnabled = false;
	}

	void MenuClose()
	{
		menu.Close();
	}
	
	void MenuEnable()
	{
		menu.isEnabled = true;
	}
	
	void Start()
	{
		menu.OnUseSelectItem += HandleOnUseSelectItem;
		menu.OnSelectNextOver += HandleOnSelectNextOver;
		menu.OnSelectPreviousOver += HandleOnSelectPreviousOver;
		menu.OnSelectNextShiftOver += OnSelectNextShiftOver;
		menu.OnSelectPreviousShiftOver += OnSelectPreviousShiftOver;
		Player player = ReInput.players.GetPlayer(0);
		// Presses of the Action button go to SaveDelete; OnDestroy removes this delegate if
		// ReInput is still ready.
		player.AddInputEventDelegate(SaveDelete, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Action");
		CreateItemMenu(menuCount);
	}

	void OnDestroy()
	{
		if (ReInput.isReady)
		{
			ReInput.players.GetPlayer(0).RemoveInputEventDelegate(SaveDelete);
		}
	}

	void Update()
	{
		if (!menu.isEnabled)
		{
			return;
		}
		if (detail != null && menu.selectedItemIndex != -1)
		{
			// The detail panel follows the highlighted row: index 4 with row 2 selected shows
			// list[6].
			detail.SetMenu(list[index + menu.selectedItemIndex]);
		}
		else if (detail != null)
		{
			detail.SetMenu(null);
		}
	}

	public List<GameData.SaveState> list;

	void OnDisable()
	{
		if (resetIndex)
		{
			index = 0;
		}
	}

	void FixedUpdate()
	{
		_RefreshMenu();
	}

	void HandleOnSelectItem(UIMenuItem item)
	{

	}

	void HandleOnSelectPreviousOver(bool obj)
	{
		index -= 1;
		if (index < 0)
		{
			index = 0;
		}	
		_RefreshMenu();
	}
	void HandleOnSelectNextOver(bool obj)
	{
		index += 1;
		// Upper bound for index: 10 entries and 4 rows give at most 6. A list shorter than the
		// rows gives 0.
		int count = list.Count - menuCount;
		if (count < 0)
		{
			count = 0;
		}
		if (index >= count)
		{
			index = count;
		}
		_RefreshMenu();
	}
	void OnSelectPreviousShiftOver(bool obj)
	{
		index -= menu.shift;
		if(index < 0)
		{
			index = 0;
		}
		_RefreshMenu();
	}
	void OnSelectNextShiftOver(bool obj)
	{
		index += menu.shift;
		int count = list.Count - menuCount;
		if (count < 0)
		{
			count = 0;
		}
		if (index >= count)
		{
			index = count;
		}
		_RefreshMenu();
	}
	void HandleOnUseSelectItem(UIMenuItem obj)
	{
		UseItem(obj);
	}

	void OnEnable()
	{
		isUsingItem = true;
		menu.menu.isEnabled = true;
		RefreshMenu();
	}

	string saveFileName;

	public void RefreshMenu()
	{
		CreateList();
		_RefreshMenu();
	}

	void CreateItemMenu(int count)
	{
		for (int i = 0; i < count; i++)
		{
			menu.menu.itemFactory.CreateItem();
		}
		menu.menu.SortItems();
	}

	/// <summary>
	/// In Load mode with a running game, that game's saves come first, newest first. The other
	/// games follow, grouped by game id, and GroupBy keeps the first-seen key order, so groups are
	/// ranked by each game's newest save. Save mode keeps only the current game's saves, or none
	/// without a game id. Delete mode keeps the order from GetSaveState. Timestamps must parse with
	/// DateTime.Parse.
	/// </summary>
	void CreateList()
	{
		List<GameData.SaveState> tempList = new List<GameData.SaveState>();
		string gid = GameManager.gameID;
		tempList.AddRange(Singleton<GameManager>.instance.gameData.GetSaveState(mode));	//プレイ中のゲームの他データで埋めるのでここで取り込んでおく
		switch (mode)
		{
			case Mode.Load:
				if (GameManager.gameID != string.Empty)
				{
					List<GameData.SaveState> currentGameList = tempList.FindAll((GameData.SaveState f) => { return f.gameID == gid; });
					List<GameData.SaveState> otherGameList = tempList.FindAll((GameData.SaveState f) => { return f.gameID != gid; });
					tempList.Clear();
					//プレイ中のゲームのセーブを新しい順に一番上へ
					tempList.AddRange((currentGameList.OrderByDescending(s => System.DateTime.Parse(s.timestamp))));
					//プレイ中ではないゲームの一つ一つをまた新規の順に並び変えて其々グループ化　並んだものをまたＬｉｓｔ化して
					//グループ化前のListに代入する前にゲームIdでグループ化しているのでこのままだとゲームIdで並ぶのでもう一回新規で並び変える。
					tempList.AddRange(otherGameList.OrderByDescending(s => System.DateTime.Parse(s.timestamp)).GroupBy(g => g.gameID).SelectMany(s => s.ToList()).ToList());
				}
				else
				{
					tempList = tempList.OrderByDescending(s => System.DateTime.Parse(s.timestamp)).GroupBy(g => g.gameID).SelectMany(s => s.ToList()).ToList();
				}
				break;
			case Mode.Save:
				if (GameManager.gameID != string.Empty)
				{
					tempList = tempList.FindAll((GameData.SaveState f) => { return GameManager.gameID == f.gameID; });
					tempList = tempList.OrderByDescending(s => System.DateTime.Parse(s.timestamp)).ToList();
				}
				else
				{
					tempList.Clear();
				}
				break;
		}

		list.Clear();
		// In Save mode the current state, renamed "NEW SAVE", is always the first entry.
		if (mode == Mode.Save)
		{
			GameData.SaveState temp = Singleton<GameManager>.instance.gameData.GetCurrentSaveState();
			temp.playerName = "NEW SAVE";
			list.Add(temp);
		}
		list.AddRange(tempList);
	}

	/// <summary>
	/// Row i shows list[index + i]. Rows past the end are disabled and named "NEW SAVE" for
	/// detailed rows or "empty" for simple rows. The arrows show when entries lie above or below
	/// the window.
	/// </summary>
	void _RefreshMenu()
	{
		scrollPrevious.SetActive(false);
		scrollNext.SetActive(false);
		for (int i = 0; i < menu.menu.items.Count; i++)
		{
			UIMenuItem item = menu.menu.items[i];
			UISaveMenuItem detail = item.GetComponent<UISaveMenuItem>();
			if (detail != null)
			{
				int index = this.index + i;
				if (index >= list.Count)
				{
					item.name = "NEW SAVE";
					detail.SetMenu(null);
					item.isEnabled = false;
				}
				else
				{
					item.name = list[index].filename;
					detail.SetMenu(list[index]);
					item.isEnabled = true;
				}
			}
			UISimpleSaveMenuItem simpleDetail = item.GetComponent<UISimpleSaveMenuItem>();
			if (simpleDetail != null)
			{
				int index = this.index + i;
				if (index >= list.Count)
				{
					item.name = "empty";
					simpleDetail.SetMenu(null);
					item.isEnabled = false;
				}
				else
				{
					item.name = list[index].filename;
					simpleDetail.SetMenu(list[index]);
					item.isEnabled = true;
				}
			}

		}
		menu.menu.AllRefreshMenuItem();
		if (index >= 1)
		{
			scrollPrevious.SetActive(true);
		}
		if (list.Count > (index + menu.menu.items.Count))
		{
			scrollNext.SetActive(true);
		}
		// Pulls the selection back onto the last entry: with 5 entries, index 3 and row 3
		// selected, row 1 is chosen.
		if (index + menu.selectedItemIndex >= list.Count)
		{
			menu.SelectItem(list.Count - 1 - index);
		}
	}
}
