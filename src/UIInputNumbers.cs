using UnityEngine;
using System;
using Rewired;

/// <summary>
/// Number input of digits digits: left and right pick a digit, up and down turn it (0 to 9 and
/// round), "Use" enters the number. Shown as e.g. "0[4]2" with the picked digit in brackets.
/// </summary>
public class UIInputNumbers : MonoBehaviour {
	public int number;
	public int digits = 1;
	/// <summary>
	/// The picked digit, 0 for the ones.
	/// </summary>
	public int digitIndex;
	public tk2dTextMesh textMesh;
	public float activeDelay = 0.1f;
	public Action<UIInputNumbers> onInput;
	private bool isActiveDelay;

	void Awake() {
		Singleton<ControllerManager>.instance.OnUp += HandleOnUp;
		Singleton<ControllerManager>.instance.OnDown += HandleOnDown;
		Singleton<ControllerManager>.instance.OnLeft += HandleOnLeft;
		Singleton<ControllerManager>.instance.OnRight += HandleOnRight;
		ReInput.players.GetPlayer(0).AddInputEventDelegate(Use, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Use");
	}
	void OnDestroy() {
		if(Singleton<ControllerManager>.instance != null) {
			Singleton<ControllerManager>.instance.OnUp -= HandleOnUp;
			Singleton<ControllerManager>.instance.OnDown -= HandleOnDown;
			Singleton<ControllerManager>.instance.OnLeft -= HandleOnLeft;
			Singleton<ControllerManager>.instance.OnRight -= HandleOnRight;
		}
		if(ReInput.isReady) {
			ReInput.players.GetPlayer(0).RemoveInputEventDelegate(Use);
		}
	}
	/// <summary>
	/// Each opening starts from 0 on the highest digit, and input waits activeDelay seconds so the
	/// press that opened the window does not enter it.
	/// </summary>
	void OnEnable() {
		number = 0;
		digitIndex = digits - 1;
		isActiveDelay = true;
		if(IsInvoking("ActiveDelay")) {
			CancelInvoke("ActiveDelay");
		}
		Invoke("ActiveDelay", activeDelay);
	}
	void ActiveDelay() {
		isActiveDelay = false;
	}
	bool isActive {
		get { return gameObject.activeSelf && !isActiveDelay; }
	}
	void Update() {
		string text = string.Empty;
		for(int i = digits - 1; i >= 0; i--) {
			int digit = GetDigit(i);
			text += i == digitIndex ? "[" + digit + "]" : string.Empty + digit;
		}
		if(textMesh.text != text) {
			textMesh.SetText(text);
		}
	}
	int GetDigit(int index) {
		return (number / (int)Mathf.Pow(10, index)) % 10;
	}
	void TurnDigit(int value) {
		int p = (int)Mathf.Pow(10, digitIndex);
		int digit = GetDigit(digitIndex);
		number += (((digit + value + 10) % 10) - digit) * p;
	}
	void HandleOnUp() {
		if(!isActive) { return; }
		TurnDigit(1);
	}
	void HandleOnDown() {
		if(!isActive) { return; }
		TurnDigit(-1);
	}
	void HandleOnLeft() {
		if(!isActive) { return; }
		digitIndex = Mathf.Min(digitIndex + 1, digits - 1);
	}
	void HandleOnRight() {
		if(!isActive) { return; }
		digitIndex = Mathf.Max(digitIndex - 1, 0);
	}
	void Use(InputActionEventData data) {
		if(!isActive) { return; }
		if(onInput != null) { onInput(this); }
	}
}
