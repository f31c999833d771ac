/*
 * Keeps a stack of popup messages built from a prefab and laid out along spacing. PopupMessage
 * places a new message at spacing times the current count, adds it, and raises OnPopupMessage.
 * Each frame, unless a sort is in progress, the first message is closed once its popupTimer
 * reaches zero. Close and Delete both re-sort the list.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class UIPopupMessageController : MonoBehaviour {
	public List<UIPopupMessage> popupMessages;
	public UIPopupMessage prefab;
	public Vector2 spacing;
	public float sortTime;
	public bool isSorting;
	public event Action<UIPopupMessage> OnPopupMessage;
	public bool isClosingMessages {
		get {
			foreach(var v in popupMessages) {
				if(v.isCloseing) { return true; }
			}
			return false;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		CheckTimer();
	}
	private void CheckTimer() {
		if(isSorting) { return; }
		if(popupMessages.Count == 0) { return; }
		var first =  popupMessages[0];
		if(first.popupTimer <= 0.0f) {
			Close();
		}
	}
	/// <summary>
	/// Closing messages are skipped, so open ones get consecutive slots. For example, with spacing
	/// (0, 30), three open messages go to y 0, 30 and 60. The isSorting flag blocks timer checks
	/// for sortTime, and a new sort restarts that wait.
	/// </summary>
	private void Sort() {
		isSorting = true;
		int p = 0;
		for(int i = 0; i < popupMessages.Count; i++) {
			if(popupMessages[i].isCloseing) { 
				continue;
			}
			popupMessages[i].Sort(new Vector3(spacing.x * p, spacing.y * p, 0.0f));
			p++;
		}
		if(IsInvoking("EndSort")) {
			CancelInvoke("EndSort");
		}
		Invoke("EndSort", sortTime);
	}
	private void EndSort() {
		isSorting = false;
	}
	public void AllClose() {
		popupMessages.ForEach(p => { p.Close(); });
	}
	public void Close() {
		if(popupMessages.Count == 0) { return; }
		var first =  popupMessages[0];
		first.Close();
		Sort();
	}
	public void Delete(UIPopupMessage pm) {
		// The message leaves the list before its object is destroyed, so the following sort only
		// sees the remaining messages.
		popupMessages.Remove(pm);
		Destroy(pm.gameObject);
		Sort();
	}
	private UIPopupMessage CreateMessage(string text, string icon) {
		int i = popupMessages.Count;
		var message = Instantiate(prefab);
		message.popupMessageController = this;
		message.icon = icon;
		message.transform.parent = this.transform;
		message.transform.localPosition = new Vector3(spacing.x *i, spacing.y*i, 0.0f);
		message.PopupMesssage(text);
		popupMessages.Add(message);
		return message;
	}
	public void PopupMessage(string text, string icon) {
		UIPopupMessage message = CreateMessage(text, icon);
		if(OnPopupMessage != null) { OnPopupMessage(message); }
	}
}
