/*
 * Turns directional and button input into navigation of a UIBasicMenu. Single direction presses
 * from ControllerManager move at once and restart the pressStart timer. Held-press events repeat a
 * move only after both pressStart and pressDelay have finished, and each move restarts pressDelay.
 * The Rewired "Use" and "Menu" actions of player 0 use the selected item or step back. Every
 * handler does nothing while isActive is false, and that includes a short window after each
 * enable.
 */
using UnityEngine;
using System;
using Rewired;

public class BasicMenuController : MonoBehaviour {
	public UIBasicMenu menu;
	public bool useShift = true;
	public float activeDelay = 0.1f;
	public event Action OnBackToMenu;
	public event Action OnCloseMenu;
	/// <summary>
	/// When the menu has no parent, canselBackMenu returns to UIManager's previous menu and
	/// canselCloseMenu closes this menu. Both can be set, and then both run in that order.
	/// </summary>
	public bool canselBackMenu;
	public bool canselCloseMenu;
	/// <summary>
	/// Set while the activation delay runs; isActive reports false until ActiveDelay clears it.
	/// </summary>
	public bool isActiveDelay;
	public void Cansel() {
		if(!isActive) { return; }
		// A submenu always steps back to its parent first, and the back and close options are then
		// skipped.
		if(menu.parent != null) {
			menu.ChangeToPrentMenu();
			return;
		}
		if(canselBackMenu) {
			UIManager.instance.PreviousMenu();
			if(OnBackToMenu != null) { OnBackToMenu(); }
		}
		if(canselCloseMenu) { 
			menu.Close();
			if(OnCloseMenu != null) { OnCloseMenu(); }
		}
	}
	private void Cansel(InputActionEventData data) {
		Cansel();
	}
	private void Use(InputActionEventData data) {
		if(!isActive) { return; }
		menu.UseSelectedItem();
	}
	public bool reverseControll;
	public bool pressInput;
	public Timer pressStart;
	public Timer pressDelay;

	// Use this for initialization
	void Awake () {
		pressInput = true;
		// These overwrite inspector values: a held direction first waits out pressStart (0.5),
		// then repeats no faster than pressDelay (0.1).
		pressStart.time = 0.5f;
		pressDelay.time = 0.1f;
		ControllerManager.instance.OnLeft += HandleOnLeft;
		ControllerManager.instance.OnRight += HandleOnRight;
		ControllerManager.instance.OnDown += HandleOnDown;
		ControllerManager.instance.OnUp += HandleOnUp;
		Rewired.Player player = ReInput.players.GetPlayer(0);
		// Both actions fire once per press, on the Update loop.
		player.AddInputEventDelegate(Use, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Use");
		player.AddInputEventDelegate(Cansel, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Menu");

		if(pressInput) { 
			ControllerManager.instance.OnLeftPress += HandleOnLeftPress;
			ControllerManager.instance.OnRightPress += HandleOnRightPress;
			ControllerManager.instance.OnUpPress += HandleOnUpPress;
			ControllerManager.instance.OnDownPress += HandleOnDownPress;
		}
	}
	void Start() {

	}
	void OnDestroy() {
		// Unsubscribes only if the manager still exists. The press handlers are removed even when
		// they were not added.
		if(ControllerManager.instance != null) {
			ControllerManager.instance.OnLeft -= HandleOnLeft;
			ControllerManager.instance.OnRight -= HandleOnRight;
			ControllerManager.instance.OnDown -= HandleOnDown;
			ControllerManager.instance.OnUp -= HandleOnUp;
			ControllerManager.instance.OnLeftPress -= HandleOnLeftPress;
			ControllerManager.instance.OnRightPress -= HandleOnRightPress;
			ControllerManager.instance.OnUpPress -= HandleOnUpPress;
			ControllerManager.instance.OnDownPress -= HandleOnDownPress;
		}
		// Rewired players are only queried while ReInput is ready.
		if(ReInput.isReady) {
			Rewired.Player player = ReInput.players.GetPlayer(0);
			if(player != null) {
				player.RemoveInputEventDelegate(Use);
				player.RemoveInputEventDelegate(Cansel);
			}
		}
	}
	// Update is called once per frame
	void Update () {
		// Both timers advance only here, so held-input repeats depend on this component updating
		// each frame.
		pressStart.UpdateTimer();
		pressDelay.UpdateTimer();
	}
	private void HandleOnCansel() {
		if(!isActive) { return; }
		if(menu.parent != null) {
			menu.ChangeToPrentMenu();
			return;
		}
		if(canselBackMenu) {
			UIManager.instance.PreviousMenu();
			if(OnBackToMenu != null) { OnBackToMenu(); }
		}
		if(canselCloseMenu) { 
			menu.Close();
			if(OnCloseMenu != null) { OnCloseMenu(); }
		}
	}
	private void HandleOnUse() {
		if(!isActive) { return; }
		menu.UseSelectedItem();
	}
	private void HandleOnLeft() {
		if(!isActive) { return; }
		// Without reversal, left and right shift while up and down change items; reverseControll
		// swaps the two axes.
		if(reverseControll) {
			pressStart.StartTimer();
			PreviousItem();
		} else {
			pressStart.StartTimer();
			PreviousShift();
		}
	}
	private void HandleOnRight() {
		if(!isActive) { return; }
		if(reverseControll) {
			pressStart.StartTimer();
			NextItem();
		} else {
			pressStart.StartTimer();
			NextShift();
		}
	}
	private void HandleOnDown() {
		if(!isActive) { return; }
		if(reverseControll) {
			pressStart.StartTimer();
			NextShift();
		} else {
			pressStart.StartTimer();
			NextItem();
		}
	}
	private void HandleOnUp() {
		if(!isActive) { return; }
		if(reverseControll) {
			pressStart.StartTimer();
			PreviousShift();
		} else {
			pressStart.StartTimer();
			PreviousItem();
		}
	}
	private void HandleOnDownPress() {
		if(!isActive) { return; }
		// A held direction acts only once both the initial wait and the per-step delay are over.
		if(!pressStart.isFinished || !pressDelay.isFinished) { return; }
		if(!reverseControll) {
			NextItem();			
		} else {
			NextShift();			
		}
	}
	private void HandleOnUpPress() {
		if(!isActive) { return; }
		if(!pressStart.isFinished || !pressDelay.isFinished) { return; }
		if(!reverseControll) {
			PreviousItem();
		} else {
			PreviousShift();			
		}
	}
	private void HandleOnRightPress() {
		if(!isActive) { return; }
		if(!pressStart.isFinished || !pressDelay.isFinished) { return; }
		if(reverseControll) {
			NextItem();			
		} else {
			NextShift();			
		}
	}
	private void HandleOnLeftPress() {
		if(!isActive) { return; }
		if(!pressStart.isFinished || !pressDelay.isFinished) { return; }
		if(reverseControll) {
			PreviousItem();
		} else {
			PreviousShift();
		}
	}
	private void NextItem() {
		menu.NextItem();
		pressDelay.StartTimer();
	}
	private void PreviousItem() {
		menu.PreviousItem();
		pressDelay.StartTimer();
	}
	private void NextShift() {
		// With useShift off, shifts do nothing and pressDelay is not restarted.
		if(!useShift) { return; }
		menu.NextShift();
		pressDelay.StartTimer();
	}
	private void PreviousShift() {
		if(!useShift) { return; }
		menu.PreviousShift();
		pressDelay.StartTimer();
	}
	public bool isEnabled = true;
	/// <summary>
	/// False if the menu or this controller is disabled, if the activation delay is running, or if
	/// this game object is inactive by itself (activeSelf ignores parents).
	/// </summary>
	private bool isActive { 
		get { 
			if(!menu.isEnabled) { return false; }
			if(!isEnabled) { return false; }
			if(isActiveDelay) { return false; }
			if(!this.gameObject.activeSelf) { return false; }
			return true;
		}
	}
	void OnEnable() {
		// Every enable restarts the delay. With the default 0.1, input is ignored for 0.1 s, and a
		// pending ActiveDelay is cancelled first so the full wait applies. With 0 the flag is left
		// unchanged.
		if(activeDelay != 0.0f) {
			isActiveDelay = true;
			if(IsInvoking("ActiveDelay")) {
				CancelInvoke("ActiveDelay");
			}
			Invoke("ActiveDelay", activeDelay);
		}
	}
	void OnDisable() {
		// Raising the flag on disable keeps input blocked until the next OnEnable schedules the
		// clear.
		if(activeDelay != 0.0f) {
			isActiveDelay = true;
		}
	}
	private void ActiveDelay() {
		isActiveDelay = false;
	}
}
