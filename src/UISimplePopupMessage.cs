/*
 * Drives a popup message's animations. A sort eases it to the given slot, and a close plays the
 * close ease. When the close ease ends the message deletes itself, and when the popup ease ends it
 * reports EndPopup.
 */
using UnityEngine;

public class UISimplePopupMessage : MonoBehaviour {
	public UIPopupMessage popupMessage;
	public EasePosition popupMove;
	public EasePosition sortMove;
	public EasePosition closeMove;

	void Awake() {
		this.popupMove.OnEndEase += HandleOnEndEasePopup;
		this.closeMove.OnEndEase += HandleOnEndEaseClose;
		popupMessage.OnSort += HandleOnSort;
		popupMessage.OnClose += HandleOnClose;
	}

	void HandleOnEndEaseClose ()
	{
		popupMessage.Delete();
	}

	void HandleOnEndEasePopup ()
	{
		popupMessage.EndPopup();
	}

	void HandleOnSort (Vector3 obj) {
		// The target is set before starting so the ease heads for the new slot.
		sortMove.ease.to = obj;
		sortMove.StartEase();
	}

	void HandleOnClose () {
		closeMove.StartEase();
	}

	// Update is called once per frame
	void Update () {
	}
}
