/*
 * Holds the trade basket and the side-by-side buy and sell lists. Enabling the object starts a
 * fresh buy session. AddItem and RemoveItem edit the basket through ShopManager's change helpers
 * and keep totalValue in step. Trade submits the basket through ShopManager.Trading. In simple
 * mode, selecting a row replaces the basket with one unit of that item, and Update refills an
 * empty basket from the highlighted row.
 */
using UnityEngine;

using System.Collections.Generic;

public class UITrade : MonoBehaviour {
    public UITradeList buyList;
    public UITradeList sellList;
    public List<int> items;
    public List<ShopManager.TradeInfo> tradeList;
    public UITextMesh goldValueText;
    public int totalValue;
    public UITextMesh totalValueText;

    public TradeType tradeType;

    public bool _isActiveBuy = true;
    public bool _isActiveSell;
    public bool simpleMode = true;

    public enum TradeType {
        Buy,
        Sell,
        BuySell
    }

    /// <summary>
    /// Setting this shows or hides the buy list and its controller; tradeType changes only when it
    /// is set to true.
    /// </summary>
    public bool isActiveBuy {
        get {
            return _isActiveBuy;
        }
        set {
            _isActiveBuy = value;
            buyList.gameObject.SetActive(_isActiveBuy);
            buyList.controller.isEnabled = _isActiveBuy;
            if (value) {
                tradeType = TradeType.Buy;
            }
        }
    }

    public bool isActiveSell {
        get {
            return _isActiveSell;
        }

        set {
            _isActiveSell = value;
            sellList.gameObject.SetActive(_isActiveSell);
            sellList.controller.isEnabled = _isActiveSell;
            if (value) {
                tradeType = TradeType.Sell;
            }
        }
    }

    public bool IsTrading {
        get {
            return gameObject.activeSelf == true;
        }
    }

    /// <summary>
    /// The order matters: buy is set true and then sell false, so tradeType ends as Buy, and the
    /// buy cursor starts at the first row.
    /// </summary>
    public void StartTrade() {
        tradeList.Clear();
        isActiveBuy = true;
        isActiveSell = false;
        SetBuyList(0);
        Refresh();
    }

    public ShopManager.TradeInfo AddItem(string name, ShopManager.TradeInfo.TradeType type) {
        Item item = Singleton<ItemManager>.instance.GetItem(name);
        ShopManager.TradeInfo tradeInfo = null;
        if (type == ShopManager.TradeInfo.TradeType.Sell) {
            tradeInfo = ShopManager.ChangeSellItem(ref tradeList, item.id, 1);
        } else {
            tradeInfo = ShopManager.ChangeBuyItem(ref tradeList, item.id, 1, true, simpleMode);
        }
        // The total is recomputed from the whole basket after each change.
        totalValue = ShopManager.TradingPrice(tradeList);
        return tradeInfo;
    }

    public ShopManager.TradeInfo RemoveItem(string name, ShopManager.TradeInfo.TradeType type) {
        Item item = Singleton<ItemManager>.instance.GetItem(name);
        ShopManager.TradeInfo tradeInfo = null;
        if (type == ShopManager.TradeInfo.TradeType.Sell) {
            tradeInfo = ShopManager.ChangeSellItem(ref tradeList, item.id, -1);
        } else {
            tradeInfo = ShopManager.ChangeBuyItem(ref tradeList, item.id, -1, true, simpleMode);
        }
        totalValue = ShopManager.TradingPrice(tradeList);
        return tradeInfo;
    }

    /// <summary>
    /// Mirrors the gold check in Trading so an unaffordable basket is kept. Past that check, the
    /// basket is cleared and the lists refreshed whether or not Trading succeeds.
    /// </summary>
    public bool Trade() {
        int tradingPrice = ShopManager.TradingPrice(tradeList);
        int absValue = Mathf.Abs(tradingPrice);
        if (tradingPrice < 0 && absValue > Singleton<ItemManager>.instance.itemInventory.gold) {
            return false;
        }
        bool tryTrade = Singleton<ShopManager>.instance.Trading(tradeList);
        tradeList.Clear();
        Refresh();
        return tryTrade;
    }

    // Use this for initialization
    void Start() {
        // Only in simple mode does moving the cursor replace the basket with the highlighted item.
        if (simpleMode) {
            buyList.menu.OnSelectItem += SelectItemBuy;
            sellList.menu.OnSelectItem += SelectItemSell;
        }
    }

    void SelectItemBuy(UIMenuItem item) {
        if (item == null) return;
        tradeList.Clear();
        AddItem(item.name, ShopManager.TradeInfo.TradeType.Buy);
    }

    void SelectItemSell(UIMenuItem item) {
        if (item == null) return;
        tradeList.Clear();
        AddItem(item.name, ShopManager.TradeInfo.TradeType.Sell);
    }

    /// <summary>
    /// Both flags are flipped, and because the sell setter runs last, tradeType ends as Sell when
    /// selling becomes active. The new list takes over the other list's cursor row.
    /// </summary>
    public void ToggleType() {
        if (simpleMode) {
            tradeList.Clear();
        }
        isActiveBuy = !isActiveBuy;
        isActiveSell = !isActiveSell;
        if (isActiveBuy) {
            SetBuyList();
        }
        if (isActiveSell) {
            SetSellList();
        }
    }

    void HandleOnRightPress() {
        if (!IsTrading) return;
        if (tradeType == TradeType.BuySell) {
            SetBuyList();
        } else {
            ToggleType();
        }
    }

    void HandleOnLeftPress() {
        if (!IsTrading) return;
        if (Singleton<ShopManager>.instance.isExistsSellItem) {
            if (tradeType == TradeType.BuySell) {
                SetSellList();
            }
        }
        if (tradeType != TradeType.BuySell) {
            ToggleType();
        }
    }

    void HandleOnButtonX() {
        if (!IsTrading) return;
        Trade();
    }

    /// <summary>
    /// An index of -1 copies the other list's row. For example, if sell is on row 2, buy moves to
    /// row 2, and the sell cursor is then cleared to -1.
    /// </summary>
    void SetBuyList(int index = -1) {
        buyList.controller.isEnabled = true;
        sellList.controller.isEnabled = false;
        if (index != -1) {
            buyList.menu.selectedItemIndex = index;
        } else {
            buyList.menu.selectedItemIndex = sellList.menu.selectedItemIndex;
        }
        sellList.menu.selectedItemIndex = -1;
    }

    void SetSellList(int index = -1) {
        buyList.controller.isEnabled = false;
        sellList.controller.isEnabled = true;
        if (index != -1) {
            sellList.menu.selectedItemIndex = index;
        } else {
            sellList.menu.selectedItemIndex = buyList.menu.selectedItemIndex;
        }
        buyList.menu.selectedItemIndex = -1;
    }

    public ShopManager.TradeInfo GetTradeInfo(int itemID, ShopManager.TradeInfo.TradeType tradeType) {
        return tradeList.Find(obj => {
            return obj.itemID == itemID && obj.type == tradeType;
        });
    }

    /// <summary>
    /// Matches by name through each entry's item lookup, which is the form UITradeItem rows use.
    /// </summary>
    public ShopManager.TradeInfo GetTradeInfo(string itemName, ShopManager.TradeInfo.TradeType tradeType) {
        return tradeList.Find(obj => {
            return obj.item.name == itemName && obj.type == tradeType;
        });
    }

    // Update is called once per frame
    void Update() {
        // An empty basket is refilled from the highlighted row each frame, so right after a trade
        // clears it, the next frame adds one unit again.
        if (tradeList.Count == 0) {
            if (isActiveBuy) {
                SelectItemBuy(buyList.menu.selectedItem);
            }
            if (isActiveSell) {
                SelectItemSell(sellList.menu.selectedItem);
            }
        }
        goldValueText.text = string.Empty + Singleton<ItemManager>.instance.itemInventory.gold;
        // Only the size of the total is shown, so a cost and a gain of the same amount look the
        // same.
        totalValueText.text = Singleton<GameManager>.instance.textData.GetText("Total") + " : " + Mathf.Abs(totalValue);
    }

    public void Refresh() {
        totalValue = ShopManager.TradingPrice(tradeList);
        buyList.RefreshMenu();
        sellList.RefreshMenu();
    }

    /// <summary>
    /// Every activation starts a new session with an empty basket.
    /// </summary>
    void OnEnable() {
        StartTrade();
    }
}
