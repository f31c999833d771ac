using UnityEngine;

/// <summary>
/// The menu opened on the map. An entry named after a menu of UIManager opens that menu
/// ("UIEquipment", "UISave", ...); "Title" goes back to the title.
/// </summary>
public class UIMainMenu : MonoBehaviour {
	public UIBasicMenu menu;

	void Start() {
		menu.OnUseSelectItem += HandleOnUseSelectItem;
	}
	void HandleOnUseSelectItem(UIMenuItem item) {
		if(Singleton<UIManager>.instance.GetMenu(item.name) != null) {
			Singleton<UIManager>.instance.OpenMenu(item.name);
			return;
		}
		if(item.name == "Title") {
			menu.Close();
			GameManager.GotoTitle();
		}
	}
}
