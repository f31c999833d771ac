using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// A list of entries (UIMenuItem) with a cursor. Entries are the UIMenuItems below this object
/// that belong to no nearer menu, gathered the first time they are asked for, or made by the
/// itemFactory. Inactive entries are skipped by the cursor. Menus below this object are its
/// child menus: ChangeToChildMenu hands them the input, ChangeToPrentMenu hands it back.
/// </summary>
public class UIBasicMenu : MonoBehaviour {
	public UIBasicMenuFactory itemFactory;
	public bool isEnabled = true;
	public UIBasicMenu parent;
	/// <summary>
	/// How far NextShift and PreviousShift move the cursor (a column or a page); 0 turns them off.
	/// </summary>
	public int shift;
	public int selectedItemIndex;

	public event Action<UIMenuItem> OnSelectItem;
	public event Action<UIMenuItem> OnUseSelectItem;
	public event Action<UIMenuItem> OnUseMenuItem;
	public event Action OnChangeToPrentMenu;
	/// <summary>
	/// Raised when the cursor would leave the list and stays (scrolling lists move their contents
	/// instead); the argument is true when the move ran past the end of the list, false when it
	/// stopped on a hidden entry within it.
	/// </summary>
	public event Action<bool> OnSelectNextOver;
	public event Action<bool> OnSelectPreviousOver;
	public event Action<bool> OnSelectNextShiftOver;
	public event Action<bool> OnSelectPreviousShiftOver;

	private List<UIMenuItem> _items = new List<UIMenuItem>();
	private bool isCreatedItems;
	private bool hideOnReturn;

	/// <summary>
	/// The menu that holds the entries, as the owners reach it (menu.menu): a basic menu holds its
	/// own.
	/// </summary>
	public UIBasicMenu menu {
		get { return this; }
	}
	public List<UIMenuItem> items {
		get {
			if(!isCreatedItems) { CreateMenuItems(); }
			return _items;
		}
	}
	/// <summary>
	/// The entry at the cursor, or null when the cursor is on none or on a hidden entry (the rows
	/// of a closed save list, which still hears its buttons).
	/// </summary>
	public UIMenuItem selectedItem {
		get {
			if(selectedItemIndex < 0 || selectedItemIndex >= items.Count || !IsSelectable(selectedItemIndex)) { return null; }
			return items[selectedItemIndex];
		}
	}
	/// <summary>
	/// Adds the entries below this object that are not listed yet, then lays them out.
	/// </summary>
	public void CreateMenuItems() {
		isCreatedItems = true;
		foreach(UIMenuItem item in GetComponentsInChildren<UIMenuItem>(true)) {
			if(_items.Contains(item)) { continue; }
			// An entry belongs to the nearest menu above it.
			Transform t = item.transform.parent;
			while(t != null && t.GetComponent<UIBasicMenu>() == null) { t = t.parent; }
			if(t != transform) { continue; }
			_items.Add(item);
		}
		SortItems();
	}
	public void SortItems() {
		UIMenuItemSort sort = GetComponent<UIMenuItemSort>();
		if(sort == null) { return; }
		_items = sort.Sort(items);
	}
	public void AllRefreshMenuItem() {
		items.ForEach(i => i.Refresh());
	}
	public void AllRemoveMenuItem() {
		isCreatedItems = true;
		_items.ForEach(i => Destroy(i.gameObject));
		_items.Clear();
	}
	/// <summary>
	/// Moves the cursor to index, -1 for none; out-of-range values are held to the list.
	/// </summary>
	public void SelectItem(int index) {
		selectedItemIndex = Mathf.Clamp(index, -1, items.Count - 1);
		if(OnSelectItem != null) { OnSelectItem(selectedItem); }
	}
	/// <summary>
	/// Puts the cursor back on the first entry without raising OnSelectItem; with none shown yet
	/// (rows that a menu fills when it opens, as the save list), on the first place.
	/// </summary>
	public void ResetCursor() {
		selectedItemIndex = Mathf.Max(FindSelectable(0, 1), 0);
	}
	public void NextItem() {
		Move(1, OnSelectNextOver);
	}
	public void PreviousItem() {
		Move(-1, OnSelectPreviousOver);
	}
	public void NextShift() {
		if(shift == 0) { return; }
		Move(shift, OnSelectNextShiftOver);
	}
	public void PreviousShift() {
		if(shift == 0) { return; }
		Move(-shift, OnSelectPreviousShiftOver);
	}
	/// <summary>
	/// Steps the cursor by step entries. A single step passes over inactive entries; a longer one
	/// must land on an active entry. Past the end the cursor stays, and over is raised.
	/// </summary>
	private void Move(int step, Action<bool> over) {
		int count = items.Count;
		if(count == 0) { return; }
		int index = selectedItemIndex;
		if(index < 0) {
			// With no cursor yet, any move picks the first entry.
			SelectItem(FindSelectable(0, 1));
			return;
		}
		int target = Mathf.Abs(step) == 1 ? FindSelectable(index + step, step) : index + step;
		if(target >= 0 && target < count && IsSelectable(target)) {
			SelectItem(target);
			return;
		}
		if(over != null) { over(target < 0 || target >= count); }
	}
	private bool IsSelectable(int index) {
		return items[index].gameObject.activeSelf;
	}
	/// <summary>
	/// The first active entry from index on in the direction of step, or -1.
	/// </summary>
	private int FindSelectable(int index, int step) {
		int direction = step > 0 ? 1 : -1;
		for(int i = index; i >= 0 && i < items.Count; i += direction) {
			if(IsSelectable(i)) { return i; }
		}
		return -1;
	}
	/// <summary>
	/// Disabled entries cannot be used.
	/// </summary>
	public void UseSelectedItem() {
		UIMenuItem item = selectedItem;
		if(item == null || !item.isEnabled) { return; }
		if(OnUseMenuItem != null) { OnUseMenuItem(item); }
		if(OnUseSelectItem != null) { OnUseSelectItem(item); }
	}
	private UIBasicMenu GetChildMenu(string name) {
		foreach(UIBasicMenu child in GetComponentsInChildren<UIBasicMenu>(true)) {
			if(child != this && child.name == name) { return child; }
		}
		return null;
	}
	/// <summary>
	/// Hands the input to the child menu called name. With show set the child is also shown, and
	/// hidden again when it returns; a z other than 0 sets the child's local z (tk2d draws lower z
	/// in front).
	/// </summary>
	public void ChangeToChildMenu(string name, bool show, float z = 0.0f) {
		UIBasicMenu child = GetChildMenu(name);
		if(child == null) {
			Debug.LogError("no child menu " + name + " in " + this.name);
			return;
		}
		isEnabled = false;
		child.parent = this;
		child.hideOnReturn = show;
		if(show) { child.gameObject.SetActive(true); }
		if(z != 0.0f) {
			Vector3 position = child.transform.localPosition;
			position.z = z;
			child.transform.localPosition = position;
		}
		child.isEnabled = true;
	}
	/// <summary>
	/// Hands the input back to the parent menu; a menu with no parent goes back to the menu that
	/// UIManager showed before it.
	/// </summary>
	public void ChangeToPrentMenu() {
		if(parent == null) {
			Singleton<UIManager>.instance.PreviousMenu();
		} else {
			isEnabled = false;
			parent.isEnabled = true;
			if(hideOnReturn) { gameObject.SetActive(false); }
		}
		if(OnChangeToPrentMenu != null) { OnChangeToPrentMenu(); }
	}
	/// <summary>
	/// Turns the input of every menu below this one on or off.
	/// </summary>
	public void SetEnableChildren(bool value) {
		foreach(UIBasicMenu child in GetComponentsInChildren<UIBasicMenu>(true)) {
			if(child != this) { child.isEnabled = value; }
		}
	}
	public void Close() {
		gameObject.SetActive(false);
	}
}
