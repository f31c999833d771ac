using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Base of the menus that show a list of items in a fixed set of rows (the entries of menu). The
/// rows show list from a scroll offset: row i is list[offset + i], named after the item; rows past
/// the end of the list are hidden. Moving the cursor past the first or last row scrolls.
/// </summary>
public class UIBasicItemMenu : MonoBehaviour {
	public UIBasicMenu menu;
	public List<Item> list = new List<Item>();
	/// <summary>
	/// CreateList lists the held items with this tag.
	/// </summary>
	public string listTag;
	private int offset;

	public void CreateList() {
		list = new List<Item>(Singleton<ItemManager>.instance.itemInventory.GetItems(listTag));
	}
	/// <summary>
	/// Starts at the top of the list and scrolls when the cursor leaves the rows.
	/// </summary>
	public void InitializeFixedItemMenu() {
		offset = 0;
		menu.OnSelectNextOver += HandleOnSelectNextOver;
		menu.OnSelectPreviousOver += HandleOnSelectPreviousOver;
		menu.OnSelectNextShiftOver += HandleOnSelectNextShiftOver;
		menu.OnSelectPreviousShiftOver += HandleOnSelectPreviousShiftOver;
	}
	/// <summary>
	/// Fills the rows from list; the cursor is pulled back onto the last shown row when the list
	/// got shorter (the first row when none is shown, ready for the first item to come).
	/// </summary>
	public void RefreshFixedItemMenu() {
		List<UIMenuItem> rows = menu.items;
		offset = Mathf.Clamp(offset, 0, Mathf.Max(0, list.Count - rows.Count));
		for(int i = 0; i < rows.Count; i++) {
			UIMenuItem row = rows[i];
			int n = offset + i;
			if(n < list.Count) {
				row.name = list[n].name;
				row.isEnabled = true;
				row.gameObject.SetActive(true);
				foreach(UIMenuItemSetText setText in row.GetComponentsInChildren<UIMenuItemSetText>(true)) {
					setText.SetText(list[n].name);
				}
			} else {
				row.name = string.Empty;
				row.isEnabled = false;
				row.gameObject.SetActive(false);
			}
		}
		menu.AllRefreshMenuItem();
		int shown = Mathf.Min(rows.Count, list.Count - offset);
		if(menu.selectedItemIndex >= shown) {
			menu.selectedItemIndex = Mathf.Max(shown - 1, 0);
		}
	}
	/// <summary>
	/// Moves the rows by step and, when they moved, tells the owner about the item now under the
	/// cursor.
	/// </summary>
	private void Scroll(int step) {
		int previous = offset;
		offset += step;
		RefreshFixedItemMenu();
		if(offset != previous) {
			menu.SelectItem(menu.selectedItemIndex);
		}
	}
	private void HandleOnSelectNextOver(bool pastEnd) {
		Scroll(1);
	}
	private void HandleOnSelectPreviousOver(bool pastEnd) {
		Scroll(-1);
	}
	private void HandleOnSelectNextShiftOver(bool pastEnd) {
		Scroll(menu.shift);
	}
	private void HandleOnSelectPreviousShiftOver(bool pastEnd) {
		Scroll(-menu.shift);
	}
}
