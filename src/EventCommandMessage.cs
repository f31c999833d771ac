/*
 * Shows a text message and waits for it to be read. Start sends the key to the message window.
 * Each SendMessage reply turns to the next page, and the command ends when the window reports that
 * the message is over. If no window is available, the command ends at once.
 */
using UnityEngine;

public class EventCommandMessage : EventCommand {

	public string key;				// メッセージの内容

	public string	spriteName;		// 顔画像の名前
	public int		spriteIndex;	// 顔画像の場所
	public int 		background; 	// ウィンドウの背景
	public int 		position;		// ウィンドウの位置

	public EventCommandMessage() {
		this.key = string.Empty;

		this.spriteName = string.Empty;
		this.spriteIndex = 0;
		this.background = 0;
		this.position = 0;
	}

	/// <summary>
	/// background and position keep their default of 0 here.
	/// </summary>
	public EventCommandMessage(string key, string spriteName, int spriteIndex) {
		this.key = key;
		this.spriteName = spriteName;
		this.spriteIndex = spriteIndex;
	}

	public EventCommandMessage(EventCommandData data) {
		this.SetCommandData(data);
	}

	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		
		this.key = (string)data.stringParameters[0];
		
		// Data-driven messages always reset the face and window style to defaults.
		this.spriteName = string.Empty;
		this.spriteIndex = 0;
		this.background = 0;
		this.position = 0;
	}

	public override EventCommand CreateCommand() {
		return new EventCommandMessage();
	}
	
	public override void Start() {
		// An empty key finishes without opening the window.
		if (key == string.Empty) {
			isEnded = true;
			return;
		}
		
		isEnded = false;
		this.OnMessage();
	}
	
	public override void Update() {

	}

	private void OnMessage() {
		UIMessageWindowController msgController = Singleton<UIMessageWindowController>.instance;
		if (null != msgController) {
			if (this.key != null) {
				msgController.Message(this.key);
			}


			// A message that already fits ends here without waiting for a reply.
			if (msgController.isMessageEnd) {
				this.isEnded = true;
			}
		} else {
			this.isEnded = true;
		}
	}

	private void OnNextMessage() {
		UIMessageWindowController msgController = Singleton<UIMessageWindowController>.instance;
		if (null != msgController) {
			msgController.NextMessage();
			if (msgController.isMessageEnd) {
				this.isEnded = true;
			}
		} else {
			this.isEnded = true;
		}
	}
	
	public override void SendMessage() {
		this.OnNextMessage();
	}
}
