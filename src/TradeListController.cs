/*
 * Drives a UITradeList from ControllerManager direction events. One axis moves the cursor through
 * the menu and the other adds or removes one unit of the highlighted item; reverseControll swaps
 * the axes. Single presses act at once and start pressStart. Held "Press" events repeat only after
 * pressStart has finished, spaced by pressDelay. Both timers are advanced in Update, and every
 * handler is gated by isActive.
 */
using UnityEngine;
using Rewired;

public class TradeListController : MonoBehaviour {
    public UIBasicMenu menu;
    public UITradeList tradeList;
    public bool isActiveDelay;
    public float activeDelay = 0.1f;
    public bool useShift = true;
    public bool isEnabled = true;
    public bool reverseControll;
    public bool pressInput;
    /// <summary>
    /// pressStart must run out after a first press before holds repeat, and pressDelay spaces each
    /// repeat after that.
    /// </summary>
    public Timer pressStart;
    public Timer pressDelay;

    void Awake() {
        Singleton<ControllerManager>.instance.OnLeft += HandleOnLeft;
        Singleton<ControllerManager>.instance.OnRight += HandleOnRight;
        Singleton<ControllerManager>.instance.OnDown += HandleOnDown;
        Singleton<ControllerManager>.instance.OnUp += HandleOnUp;

        // The hold handlers are only subscribed if pressInput is already set when Awake runs.
        if (pressInput) {
            Singleton<ControllerManager>.instance.OnLeftPress += HandleOnLeftPress;
            Singleton<ControllerManager>.instance.OnRightPress += HandleOnRightPress;
            Singleton<ControllerManager>.instance.OnUpPress += HandleOnUpPress;
            Singleton<ControllerManager>.instance.OnDownPress += HandleOnDownPress;
        }
    }

    /// <summary>
    /// Removing handlers that were never added does nothing to a C# event, so the press handlers
    /// can be removed unconditionally.
    /// </summary>
    void OnDestroy() {
        if (Singleton<ControllerManager>.instance == null) return;
        Singleton<ControllerManager>.instance.OnLeft -= HandleOnLeft;
        Singleton<ControllerManager>.instance.OnRight -= HandleOnRight;
        Singleton<ControllerManager>.instance.OnDown -= HandleOnDown;
        Singleton<ControllerManager>.instance.OnUp -= HandleOnUp;
        Singleton<ControllerManager>.instance.OnLeftPress -= HandleOnLeftPress;
        Singleton<ControllerManager>.instance.OnRightPress -= HandleOnRightPress;
        Singleton<ControllerManager>.instance.OnUpPress -= HandleOnUpPress;
        Singleton<ControllerManager>.instance.OnDownPress -= HandleOnDownPress;
    }

    /// <summary>
    /// In reversed mode, holding up or down does nothing, because cursor moves are then on left and
    /// right.
    /// </summary>
    void HandleOnUpPress() {
        if (!isActive) return;
        if (!pressStart.isFinished) return;
        if (!pressDelay.isFinished) return;
        if (!reverseControll) {
            PreviousItem();
        }
    }

    void HandleOnDownPress() {
        if (!isActive) return;
        if (!pressStart.isFinished) return;
        if (!pressDelay.isFinished) return;
        if (!reverseControll) {
            NextItem();
        }
    }

    void HandleOnRightPress() {
        DoPress("Add");
    }

    void HandleOnLeftPress() {
        DoPress("Remove");
    }

    /// <summary>
    /// Like the other handlers this checks isActive, so a held left or right cannot change
    /// quantity while the list is disabled.
    /// </summary>
    void DoPress(string type) {
        if (!isActive) return;
        if (!pressStart.isFinished) return;
        if (pressDelay.isFinished) {
            pressDelay.StartTimer();
            if (type == "Add") {
                tradeList.AddItem();
            } else {
                tradeList.RemoveItem();
            }
        }
    }

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {
        // The timers only advance here, so they do not progress while the component is disabled.
        pressStart.UpdateTimer();
        pressDelay.UpdateTimer();
    }

    /// <summary>
    /// With activeDelay 0, isActiveDelay is not touched and keeps its current value.
    /// </summary>
    void OnEnable() {
        if (activeDelay != 0) {
            isActiveDelay = true;
            if (IsInvoking("ActiveDelay")) {
                CancelInvoke("ActiveDelay");
            }
            Invoke("ActiveDelay", activeDelay);
        }
    }

    void OnDisable() {
        if (activeDelay != 0) {
            isActiveDelay = true;
        }
    }

    void ActiveDelay() {
        isActiveDelay = false;
    }

    /// <summary>
    /// Requires all four conditions at once: the menu enabled, this controller enabled, the enable
    /// delay over, and the object itself active.
    /// </summary>
    bool isActive {
        get {
            if (!menu.isEnabled) return false;
            if (!isEnabled) return false;
            if (isActiveDelay) return false;
            if (!gameObject.activeSelf) return false;
            return true;
        }
    }

    void HandleOnButtonA() {
        if (!isActive) return;
        menu.UseSelectedItem();
    }

    /// <summary>
    /// In normal mode, left and right change the quantity while up and down move the cursor. In
    /// reversed mode these roles swap.
    /// </summary>
    void HandleOnLeft() {
        if (!isActive) return;
        if (reverseControll) {
            PreviousItem();
        } else {
            pressStart.StartTimer();
            PreviousShift();
        }
    }

    void HandleOnRight() {
        if (!isActive) return;
        if (reverseControll) {
            NextItem();
        } else {
            pressStart.StartTimer();
            NextShift();
        }
    }

    void HandleOnDown() {
        if (!isActive) return;
        if (reverseControll) {
            pressStart.StartTimer();
            NextShift();
        } else {
            pressStart.StartTimer();
            NextItem();
        }
    }

    void HandleOnUp() {
        if (!isActive) return;
        if (reverseControll) {
            pressStart.StartTimer();
            PreviousShift();
        } else {
            pressStart.StartTimer();
            PreviousItem();
        }
    }

    /// <summary>
    /// The list rows are refreshed after the cursor moves, and pressDelay is started so a held key
    /// waits before the next step.
    /// </summary>
    void NextItem() {
        menu.NextItem();
        tradeList.RefreshMenuItem();
        pressDelay.StartTimer();
    }

    void PreviousItem() {
        menu.PreviousItem();
        tradeList.RefreshMenuItem();
        pressDelay.StartTimer();
    }

    void NextShift() {
        tradeList.AddItem();
        pressDelay.StartTimer();
    }

    void PreviousShift() {
        tradeList.RemoveItem();
        pressDelay.StartTimer();
    }
}
