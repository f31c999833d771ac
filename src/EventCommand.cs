/*
 * Stores one serialized event command and defines the base class that every command in this set
 * derives from. EventCommandData keeps a code string, an indent, loose object parameters and an
 * optional move route. Cast sorts those parameters into typed int, string and bool lists, and
 * every SetCommandData below reads those lists by position. A command gets its data, runs Start
 * once and then Update, and is done once isEnded is true; the SendMessage overloads carry replies
 * back from UI. EventCommandMessageSetting passes a face sprite and window style to the message
 * window and finishes at once.
 */
using System;
using System.Collections.Generic;

using UnityEngine;

using Rewired;

/// <summary>
/// コマンドデータ用
/// </summary>
[Serializable]
public class EventCommandData : ICloneable {

	public string code;
	public int indent;
	public object[] parameters;
	public MoveRoute move_route;
	
	public List<int> 	intParameters;
	public List<string> stringParameters;
	public List<bool> 	boolParameters;

	public bool global;		// global variable access

	public EventCommandData() {
	}

	// Objectでもいいけど面倒なので最初に予めcastしたリストを作成
	public void Cast() {
		foreach (var param in parameters) {
			if (param.GetType() == typeof(int)) {
				if (intParameters == null) intParameters = new List<int>();
				intParameters.Add((int)param);
			} else if (param.GetType() == typeof(string)) {
				if (stringParameters == null) stringParameters = new List<string>();
				stringParameters.Add((string)param);
			} else if (param.GetType() == typeof(bool)) {
				if (boolParameters == null) boolParameters = new List<bool>();
				boolParameters.Add((bool)param);
			}
		}

		// The move route sorts its own parameters the same way.
		if (this.move_route != null) {
			this.move_route.Cast();
		}
	}

	/// <summary>
	/// 改変されている可能性(シリアライズされたデータにスイッチへのアクセスが不可能)
	/// の為、使用前にチェックしてUsingSelfSwitchesをセットする必要があります。
	/// </summary>
	/// <value><c>true</c> if is using self switches; otherwise, <c>false</c>.</value>
	public bool isUsingSelfSwitches {
		get {
			// Needs Cast to have run. The first int is a 1-based common event ID, so 3 looks up
			// commonEvent[2].
			if (this.code == "117") {
				int commonEventID = this.intParameters[0] - 1;
				CommonEventData commonEvent = EventManager.instance.commonEvent[commonEventID];
				return commonEvent.isUsingSelfSwitches;
			} else if (this.code == "123") {
				// ADDONコード
				return true;
			}
			return false;
		}
	}

	public object Clone() {
		// MemberwiseClone is shallow, so the clone shares the parameters array, the typed lists
		// and move_route with the original.
		EventCommandData cloneObj = (EventCommandData)this.MemberwiseClone();
		return cloneObj;
	}
}

/// <summary>
/// EventCommandの基底クラス
/// </summary>
[Serializable]
public class EventCommand {

	public EventCommandData data;	// command data
	public EventObject eventObject;	// 実行されたイベントのオブジェクト
	public int indent;				// インデント
	public bool refreshRequest;

	public EventInterpreter eventInterpreter;	// use common event

	/// <summary>
	/// Only subclasses set this. A command that finishes inside Start sets it there; one that waits
	/// sets it later from Update or from a UI callback.
	/// </summary>
	public bool isEnded { get; protected set; }

	public EventCommand() {
	}

	// optional
	public virtual void SetCommandData(EventCommandData data) {
		this.data = data;
	}

	/// <summary>
	/// The base returns null; the overrides return a new, empty instance of their own type.
	/// </summary>
	public virtual EventCommand CreateCommand() {
		return null;
	}

	public virtual void Start() {}
	public virtual void Update() {}

	// UI関連の返事用
	public virtual void SendMessage() {}
	public virtual void SendMessage(int value) {}
	public virtual void SendMessage(string value) {}
	public virtual void SendMessage(float value) {}
	public virtual void SendMessage(System.Object value) {}
}

public class EventCommandMessageSetting : EventCommand {
	
	public string spriteName;		// 顔画像の名前
	public int spriteIndex;			// 顔画像の場所
	public int background; 			// ウィンドウの背景
	public int position;			// ウィンドウの位置
	

	public EventCommandMessageSetting() {
		this.spriteName = string.Empty;
		this.spriteIndex = 0;
		this.background = 0;
		this.position = 0;
		
	}
	
	/// <summary>
	/// Skips the parameterless constructor, so every field comes from SetCommandData.
	/// </summary>
	public EventCommandMessageSetting(EventCommandData data) {
		this.SetCommandData(data);
	}
	
	/// <summary>
	/// Needs at least one string and three ints after Cast; fewer throw
	/// ArgumentOutOfRangeException.
	/// </summary>
	public override void SetCommandData(EventCommandData data) {
		this.data = data;
		
		this.spriteName = (string)data.stringParameters[0];
		this.spriteIndex = (int)data.intParameters[0];
		this.background = (int)data.intParameters[1];
		this.position = (int)data.intParameters[2];
	}
	
	public override EventCommand CreateCommand() {
		return new EventCommandMessageSetting();
	}
	
	public override void Start() {
		// Only sets the window style and does not wait for anything.
		isEnded = true;
		UIMessageWindowController msgController = Singleton<UIMessageWindowController>.instance;
		msgController.SetMessageStyle(this.spriteName, this.spriteIndex, this.background, this.position);
	}
	
	public override void Update() {
	}
	
	private void OnMessage() {
	}
}
