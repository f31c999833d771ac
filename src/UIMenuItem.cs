using UnityEngine;
using System;

/// <summary>
/// One entry of a UIBasicMenu; the object's name is the entry's id that the menus compare
/// ("Buy", "NEW SAVE", an item name...).
/// </summary>
public class UIMenuItem : MonoBehaviour {
	/// <summary>
	/// A disabled entry can still be selected but not used, and is drawn greyed out.
	/// </summary>
	public bool isEnabled = true;
	public event Action OnRefresh;
	/// <summary>
	/// True while the menu holding this entry takes input.
	/// </summary>
	public bool isActive {
		get {
			for(Transform t = transform.parent; t != null; t = t.parent) {
				UIBasicMenu menu = t.GetComponent<UIBasicMenu>();
				if(menu != null) { return menu.isEnabled; }
			}
			return false;
		}
	}
	/// <summary>
	/// Lets the views attached to this entry redraw it.
	/// </summary>
	public void Refresh() {
		if(OnRefresh != null) { OnRefresh(); }
	}
}
