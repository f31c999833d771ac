using UnityEngine;
using System;

/// <summary>
/// One popup of UIPopupMessageController: a text with an icon that counts popupTimer down to 0,
/// when the controller closes it. Its animations (UISimplePopupMessage) listen to OnSort and
/// OnClose and answer with EndPopup and Delete; with no close animation it is deleted on the next
/// frame.
/// </summary>
public class UIPopupMessage : MonoBehaviour {
	public UIPopupMessageController popupMessageController;
	public string icon;
	public tk2dTextMesh textMesh;
	public tk2dSprite iconSprite;
	/// <summary>
	/// Seconds a popup stays once shown.
	/// </summary>
	public float displayTime = 3.0f;
	public float popupTimer;
	public bool isCloseing;
	public event Action<Vector3> OnSort;
	public event Action OnClose;

	public void PopupMesssage(string text) {
		gameObject.SetActive(true);
		textMesh.SetText(text);
		if(iconSprite != null && !string.IsNullOrEmpty(icon)) {
			iconSprite.SetSprite(icon);
		}
		popupTimer = displayTime;
	}
	/// <summary>
	/// The popup animation is over: the display time starts again from here.
	/// </summary>
	public void EndPopup() {
		popupTimer = displayTime;
	}
	void Update() {
		if(isCloseing) {
			if(OnClose == null) { Delete(); }
			return;
		}
		popupTimer -= Time.deltaTime;
	}
	/// <summary>
	/// Moves the popup to its place in the stack, by the sort animation if there is one.
	/// </summary>
	public void Sort(Vector3 position) {
		if(OnSort != null) {
			OnSort(position);
		} else {
			transform.localPosition = position;
		}
	}
	public void Close() {
		if(isCloseing) { return; }
		isCloseing = true;
		if(OnClose != null) { OnClose(); }
	}
	public void Delete() {
		popupMessageController.Delete(this);
	}
}
