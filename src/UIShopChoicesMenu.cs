using UnityEngine;
using System;

/// <summary>
/// The shop's first question: entries named "Buy", "Sell" and "End"; the answer goes to onSelect
/// as type. Cancelling (the BasicMenuController's close) answers End.
/// </summary>
public class UIShopChoicesMenu : MonoBehaviour {
	public enum Type {
		Buy,
		Sell,
		End
	}
	public UIBasicMenu menu;
	public Type type;
	public Action<UIShopChoicesMenu> onSelect;

	void Start() {
		menu.OnUseSelectItem += HandleOnUseSelectItem;
		BasicMenuController controller = GetComponent<BasicMenuController>();
		if(controller != null) {
			controller.OnCloseMenu += HandleOnCloseMenu;
		}
	}
	void HandleOnUseSelectItem(UIMenuItem item) {
		Select((Type)Enum.Parse(typeof(Type), item.name));
	}
	void HandleOnCloseMenu() {
		Select(Type.End);
	}
	void Select(Type type) {
		this.type = type;
		if(onSelect != null) { onSelect(this); }
	}
}
