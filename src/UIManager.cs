using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Knows the menus of the scene by name (objects named after the menu, e.g. "UITitleMenu").
/// OpenMenu shows one in place of the menu shown now, which PreviousMenu brings back; an open menu
/// hides the one it was opened from, so at most one of them is shown at a time.
/// </summary>
public class UIManager : Singleton<UIManager> {
	public List<GameObject> menus;
	public UIPopupMessageController popupMessageController;
	public UIButtonGuide buttonGuide;
	public UIStyle style;
	private GameObject currentMenu;
	private List<GameObject> history = new List<GameObject>();

	public static UIButtonGuide buttonGuid {
		get { return instance.buttonGuide; }
	}
	public static UIStyle currentStyle {
		get { return instance.style; }
	}
	public bool isAnyActiveMenu {
		get { return menus.Exists(m => m.activeSelf); }
	}
	public GameObject GetMenu(string name) {
		return menus.Find(m => m.name == name);
	}
	public UIBasicMenu GetUIMenu(string name) {
		return GetMenu(name).GetComponent<UIBasicMenu>();
	}
	/// <summary>
	/// With no menu shown, the way back is forgotten and the opened menu is the first one.
	/// </summary>
	public void OpenMenu(string name) {
		GameObject menu = GetMenu(name);
		if(menu == null) {
			Debug.LogError("no menu " + name);
			return;
		}
		if(currentMenu != null && currentMenu != menu && currentMenu.activeSelf) {
			history.Add(currentMenu);
			currentMenu.SetActive(false);
		} else if(!isAnyActiveMenu) {
			history.Clear();
		}
		currentMenu = menu;
		menu.SetActive(true);
	}
	/// <summary>
	/// Hides the menu shown now and shows the one it was opened from, if any.
	/// </summary>
	public void PreviousMenu() {
		if(currentMenu != null) { currentMenu.SetActive(false); }
		currentMenu = null;
		if(history.Count == 0) { return; }
		currentMenu = history[history.Count - 1];
		history.RemoveAt(history.Count - 1);
		currentMenu.SetActive(true);
	}
	/// <summary>
	/// Turns the input of the named menu on or off.
	/// </summary>
	public void SetActiveMenu(string name, bool active) {
		GetUIMenu(name).isEnabled = active;
	}
	/// <summary>
	/// Every menu, shown or not, starts again from its first entry.
	/// </summary>
	public static void ResetCursors() {
		foreach(GameObject menu in instance.menus) {
			foreach(UIBasicMenu basicMenu in menu.GetComponentsInChildren<UIBasicMenu>(true)) {
				basicMenu.ResetCursor();
			}
		}
	}
	/// <summary>
	/// Pops up a gained or lost item with its icon, e.g. "Potion +2".
	/// </summary>
	public void ChangeItem(ItemInventory.ChangeInfo info) {
		Item item = info.item;
		string value = info.value > 0 ? "+" + info.value : string.Empty + info.value;
		popupMessageController.PopupMessage(Singleton<GameManager>.instance.GetItemName(item) + " " + value, Singleton<ItemManager>.instance.itemData.GetItemIconName(item));
	}
}
