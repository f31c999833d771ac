/*
 * Show stores the two callbacks, sets the question text, puts the cursor on the first entry and
 * opens the window. Using an entry parses its name into type, hides the window and calls
 * onConfirmation. The controller's close sets No and calls onCancel instead. Start must run first,
 * since it subscribes these handlers.
 */
using UnityEngine;
using System;

/// <summary>
/// Yes/no window: entries named "Yes" and "No"; type is the answer given. Cancelling (the
/// BasicMenuController's close) answers No.
/// </summary>
public class UIConfirmation : MonoBehaviour {
	public enum Type {
		Yes,
		No
	}
	public UIBasicMenu menu;
	public tk2dTextMesh textMesh;
	public Type type;
	private Action<UIConfirmation> onConfirmation;
	private Action<UIConfirmation> onCancel;

	void Start() {
		menu.OnUseSelectItem += HandleOnUseSelectItem;
		BasicMenuController controller = GetComponent<BasicMenuController>();
		if(controller != null) {
			controller.OnCloseMenu += HandleOnCloseMenu;
		}
	}
	public void Show(Action<UIConfirmation> onConfirmation, Action<UIConfirmation> onCancel, string key) {
		this.onConfirmation = onConfirmation;
		this.onCancel = onCancel;
		textMesh.SetText(Singleton<GameManager>.instance.GetText(key));
		menu.ResetCursor();
		menu.isEnabled = true;
		gameObject.SetActive(true);
	}
	void HandleOnUseSelectItem(UIMenuItem item) {
		// Entry names must match an enum member exactly, since Enum.Parse throws otherwise.
		type = (Type)Enum.Parse(typeof(Type), item.name);
		gameObject.SetActive(false);
		if(onConfirmation != null) { onConfirmation(this); }
	}
	void HandleOnCloseMenu() {
		type = Type.No;
		gameObject.SetActive(false);
		if(onCancel != null) { onCancel(this); }
	}
}
