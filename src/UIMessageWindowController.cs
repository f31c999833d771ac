using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// The event windows: the message window, the choices, the yes/no confirmation and the number
/// input. Messages are text keys; an underscore in a text is a line break.
/// </summary>
public class UIMessageWindowController : Singleton<UIMessageWindowController> {
	public GameObject window;
	public tk2dTextMesh textMesh;
	public tk2dSprite face;
	/// <summary>
	/// One object per background type (0 window, 1 dim...); a type with none shows no background.
	/// </summary>
	public List<GameObject> backgrounds;
	/// <summary>
	/// Window places by position type (0 top, 1 middle, 2 bottom).
	/// </summary>
	public List<Vector3> positions;
	public UIBasicMenu choices;
	public UIConfirmation confirmation;
	public UIInputNumbers inputNumbers;
	/// <summary>
	/// Shows each message's key before its text (developer mode toggles it with Escape).
	/// </summary>
	public bool showKey;

	public string spriteName = string.Empty;
	public int spriteIndex;
	public int background;
	public int position;

	private string messageKey = string.Empty;
	public bool isMessageEnd { get; private set; }

	void Start() {
		choices.OnUseSelectItem += HandleOnUseChoice;
		BasicMenuController controller = choices.GetComponent<BasicMenuController>();
		if(controller != null) {
			controller.OnCloseMenu += HandleOnCancelChoice;
		}
	}
	// Redrawn each frame so showKey and language changes show at once.
	void Update() {
		if(!window.activeSelf) { return; }
		string text = GetMessageText();
		if(textMesh.text != text) {
			textMesh.SetText(text);
		}
	}
	private string GetMessageText() {
		string text = Singleton<GameManager>.instance.GetText(messageKey).Replace('_', '\n');
		if(showKey) {
			text = "[" + messageKey + "] " + text;
		}
		return text;
	}
	/// <summary>
	/// Face, background and place of the messages shown from now on.
	/// </summary>
	public void SetMessageStyle(string spriteName, int spriteIndex, int background, int position) {
		this.spriteName = spriteName;
		this.spriteIndex = spriteIndex;
		this.background = background;
		this.position = position;
	}
	private void ApplyMessageStyle() {
		if(face != null) {
			face.gameObject.SetActive(!string.IsNullOrEmpty(spriteName));
			if(!string.IsNullOrEmpty(spriteName)) {
				face.SetSprite(spriteName + "/" + spriteIndex);
			}
		}
		for(int i = 0; i < backgrounds.Count; i++) {
			backgrounds[i].SetActive(i == background);
		}
		if(position >= 0 && position < positions.Count) {
			window.transform.localPosition = positions[position];
		}
	}
	/// <summary>
	/// Opens the window on the text of key; a key whose text is empty ends at once and opens
	/// nothing. A key the table lacks shows UniLocalization.keyError ("...") as GetText gives it.
	/// </summary>
	public void Message(string key) {
		messageKey = key;
		if(Singleton<GameManager>.instance.GetText(key) == string.Empty) {
			isMessageEnd = true;
			return;
		}
		isMessageEnd = false;
		ApplyMessageStyle();
		textMesh.SetText(GetMessageText());
		window.SetActive(true);
	}
	/// <summary>
	/// The advance input: the message shown is done and its window closes.
	/// </summary>
	public void NextMessage() {
		window.SetActive(false);
		isMessageEnd = true;
	}
	public void CloseMessage() {
		window.SetActive(false);
		choices.gameObject.SetActive(false);
		inputNumbers.gameObject.SetActive(false);
		isMessageEnd = true;
	}
	/// <summary>
	/// One entry per choice, named by its index and labelled with the choice's text; the chosen
	/// index (0 for the first) goes to the running event.
	/// </summary>
	public static void ShowChoicesWindow(string[] texts) {
		UIBasicMenu menu = instance.choices;
		List<UIMenuItem> rows = menu.items;
		for(int i = 0; i < rows.Count; i++) {
			rows[i].gameObject.SetActive(i < texts.Length);
			if(i >= texts.Length) { continue; }
			rows[i].name = string.Empty + i;
			foreach(UIMenuItemSetText setText in rows[i].GetComponentsInChildren<UIMenuItemSetText>(true)) {
				setText.SetText(texts[i]);
			}
		}
		menu.ResetCursor();
		menu.isEnabled = true;
		menu.gameObject.SetActive(true);
	}
	/// <summary>
	/// Cancelling, where the choices' controller allows it (canselCloseMenu), answers -1.
	/// </summary>
	private void HandleOnCancelChoice() {
		choices.gameObject.SetActive(false);
		Singleton<EventManager>.instance.SendMessageToEvent(-1);
	}
	private void HandleOnUseChoice(UIMenuItem item) {
		choices.gameObject.SetActive(false);
		Singleton<EventManager>.instance.SendMessageToEvent(int.Parse(item.name));
	}
	/// <summary>
	/// Asks yes or no with the text of key; onConfirmation gets the answer, onCancel is called when
	/// the window is cancelled.
	/// </summary>
	public static void ShowConfirmationWindow(Action<UIConfirmation> onConfirmation, Action<UIConfirmation> onCancel, string key) {
		instance.confirmation.Show(onConfirmation, onCancel, key);
	}
	/// <summary>
	/// onInput gets the window once a number is entered.
	/// </summary>
	public static void ShowInputNumberWindow(Action<UIInputNumbers> onInput) {
		instance.inputNumbers.onInput = onInput;
		instance.inputNumbers.gameObject.SetActive(true);
	}
}
