using UnityEngine;

/// <summary>
/// The title menu. An entry named after a menu of UIManager opens that menu ("UINewGame",
/// "UITitleLoad", "UIOption", "UICredit"); "Continue" loads the newest save and "Exit" quits.
/// </summary>
public class UITitleMenu : MonoBehaviour {
	public UIBasicMenu menu;

	void Start() {
		menu.OnUseSelectItem += HandleOnUseSelectItem;
	}
	void HandleOnUseSelectItem(UIMenuItem item) {
		if(Singleton<UIManager>.instance.GetMenu(item.name) != null) {
			Singleton<UIManager>.instance.OpenMenu(item.name);
			return;
		}
		if(item.name == "Continue") {
			Continue();
		}
		if(item.name == "Exit") {
			Application.Quit();
		}
	}
	/// <summary>
	/// Every save also writes the "continue" save, so it is the newest. The title takes no input
	/// while the game fades in, and closes once the fade is over.
	/// </summary>
	void Continue() {
		if(!ES2.Exists("continue")) { return; }
		menu.isEnabled = false;
		GameManager.Load("continue", string.Empty);
		Invoke("EndMenu", Singleton<ScreenEffectManager>.instance.fadeTime);
	}
	void EndMenu() {
		menu.Close();
	}
}
