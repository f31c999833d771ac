/*
 * Turns Rewired "Use" and "Menu" button presses into trade and close actions for one UITrade, and
 * plays a buy, sell, other or failure sound after each trade attempt. A short delay after each
 * enable blocks input, so the press that opened the menu is not also read as a trade or close.
 */
using UnityEngine;
using Rewired;
using System;

public class TradeController : MonoBehaviour {
    public UITrade trade;
    public bool isActiveDelay;
    public float activeDelay = 0.1f;
    public bool isEnabled = true;
    public string tradeSound;
    public string buySound;
    public string sellSound;
    public string notSound;
    public event Action OnCloseMenu;

    /// <summary>
    /// Blocked while disabled or during the enable delay; it only raises OnCloseMenu, which
    /// ShopManager turns into CloseShop.
    /// </summary>
    private void Cansel(InputActionEventData data) {
        if (!isEnabled) return;
        if (isActiveDelay) return;
        if (OnCloseMenu != null) {
            OnCloseMenu();
        }
    }

    /// <summary>
    /// The trade view must be active, because these delegates stay registered while it is hidden.
    /// </summary>
    private void Trade(InputActionEventData data) {
        if (!trade.gameObject.activeSelf) return;
        if (!isEnabled) return;
        if (isActiveDelay) return;
        if (trade.Trade()) {
            if (trade.tradeType == UITrade.TradeType.Buy) {
                Singleton<GameManager>.instance.PlaySound(buySound);
            } else if (trade.tradeType == UITrade.TradeType.Sell) {
                Singleton<GameManager>.instance.PlaySound(sellSound);
            } else {
                Singleton<GameManager>.instance.PlaySound(tradeSound);
            }
        } else {
            Singleton<GameManager>.instance.PlaySound(notSound);
        }
    }

    private void ChangeType(InputActionEventData data) {
        if (!isEnabled) return;
        trade.ToggleType();
    }

    void Awake() {
        var player = ReInput.players.GetPlayer(0);
        // Registered once in Awake and removed only in OnDestroy, so these callbacks outlive OnDisable.
        player.AddInputEventDelegate(Trade, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Use");
        player.AddInputEventDelegate(Cansel, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Menu");
    }

    void OnDestroy() {
        // During shutdown Rewired may already be gone, so removal is skipped rather than touching
        // ReInput.
        if (!ReInput.isReady) return;
        var player = ReInput.players.GetPlayer(0);
        if (player == null) return;
        player.RemoveInputEventDelegate(Trade);
        player.RemoveInputEventDelegate(Cansel);
    }

    // Use this for initialization
    void Start() {
    }

    // Update is called once per frame
    void Update() {
    }

    /// <summary>
    /// Re-enabling cancels any pending unlock, so the full activeDelay window restarts from this
    /// enable.
    /// </summary>
    void OnEnable() {
        if (activeDelay != 0) {
            isActiveDelay = true;
            if (IsInvoking("ActiveDelay")) {
                CancelInvoke("ActiveDelay");
            }
            Invoke("ActiveDelay", activeDelay);
            return;
        }
        isActiveDelay = false;
    }

    void ActiveDelay() {
        isActiveDelay = false;
    }

    /// <summary>
    /// Leaves input blocked, so nothing can slip through between re-enabling and the new delay
    /// starting.
    /// </summary>
    void OnDisable() {
        if (activeDelay != 0) {
            isActiveDelay = true;
        }
    }

    void HandleOnCansel() {
        if (!isEnabled) return;
        if (OnCloseMenu != null) {
            OnCloseMenu();
        }
    }
}
