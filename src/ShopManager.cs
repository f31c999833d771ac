/*
 * Runs a shop session and keeps the signed arithmetic for trades. OpenShop stores the stock list
 * and close callback and shows a choice menu. SelectShopType turns the chosen option into a
 * configured UITrade, and CloseShop hides it and fires the callback. Baskets are lists of
 * TradeInfo: ChangeBuyItem and ChangeSellItem edit them one item at a time within inventory
 * limits, TradingPrice sums them, and Trading applies them to the shared ItemManager inventory and
 * gold.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ShopManager : Singleton<ShopManager> {
    public UIShop uiShop;
    public UIShopSelect uiShopSelect;
    public UITrade uiTrade;
    [SerializeField] private UIShopChoicesMenu choicesMenu;
    private Action closeCallback;
    private UITrade.TradeType _type;

    // Use this for initialization
    void Start() {
        // The close event is only subscribed when uiTrade carries a TradeController; without one,
        // the menu button never reaches CloseShop.
        TradeController tradeController = uiTrade.GetComponent<TradeController>();
        if (tradeController != null) {
            tradeController.OnCloseMenu += HandleOnCloseMenu;
        }
    }

    private void HandleOnCloseMenu() {
        CloseShop();
    }

    // Update is called once per frame
    void Update() {
    }

    public void SetShopList() {
        uiShop.SetShopList(itemList.ToArray());
        uiShop.RefreshMenu();
    }

    public void SetSellList() {
        uiShop.SetSellList();
        uiShop.RefreshMenu();
    }

    /// <summary>
    /// True when the inventory holds at least one entry of any kind, so an empty inventory reports
    /// false.
    /// </summary>
    public bool isExistsSellItem {
        get {
            var inventory = Singleton<ItemManager>.instance.itemInventory.inventory;
            return inventory.Count != 0;
        }
    }

    private void ActiveShop() {

    }

    /// <summary>
    /// Activating uiTrade runs its OnEnable, which resets it to buying. For Sell, ToggleType is
    /// therefore called after activation so that it flips that fresh buy state to selling.
    /// </summary>
    private void SelectShopType(UIShopChoicesMenu choices) {
        choicesMenu.gameObject.SetActive(false);
        switch (choices.type) {
            case UIShopChoicesMenu.Type.Buy:
                uiTrade.items = new List<int>(itemList);
                uiTrade.tradeType = UITrade.TradeType.Buy;
                uiTrade.gameObject.SetActive(true);
                break;
            case UIShopChoicesMenu.Type.Sell:
                uiTrade.items = new List<int>(itemList);
                uiTrade.gameObject.SetActive(true);
                uiTrade.ToggleType();
                break;
            case UIShopChoicesMenu.Type.End:
                CloseShop();
                break;
        }
    }

    private List<int> itemList;

    /// <summary>
    /// Stores the caller's list object itself, not a copy; SelectShopType copies it into
    /// uiTrade.items.
    /// </summary>
    public void OpenShop(List<int> itemList, Action closeCallback = null) {
        this.itemList = itemList;
        this.closeCallback = closeCallback;

        choicesMenu.onSelect = SelectShopType;
        choicesMenu.gameObject.SetActive(true);
    }

    /// <summary>
    /// The choice menu stays hidden here, and the callback runs on every call, including repeated
    /// closes.
    /// </summary>
    public void CloseShop() {
        uiTrade.gameObject.SetActive(false);
        if (closeCallback != null) {
            closeCallback();
        }
    }

    /// <summary>
    /// Returns false and leaves the inventory untouched when the item is not available; gold is not
    /// changed here.
    /// </summary>
    public bool Buy(int itemID, int count) {
        Item item = Singleton<ItemManager>.instance.GetItem(itemID);

        if (item.isAvailable) {
            item.Buy();
            Singleton<ItemManager>.instance.itemInventory.ChangeItem(itemID, count);
            return true;
        }
        return false;
    }

    /// <summary>
    /// Only checks that the item is held at all, so the removal of count is not compared with the
    /// amount owned.
    /// </summary>
    public bool Sell(int itemID, int count) {
        Item item = Singleton<ItemManager>.instance.GetItem(itemID);

        if (!Singleton<ItemManager>.instance.itemInventory.Exists(itemID)) {
            return false;
        }
        item.Sell();
        Singleton<ItemManager>.instance.itemInventory.ChangeItem(itemID, -count);

        return true;
    }

    [Serializable]
    public class TradeInfo {
        public int itemID;
        public int count;
        public TradeType type;

        public enum TradeType {
            Buy,
            Sell
        };

        public TradeInfo(int itemID, int count, TradeType type) {
            this.itemID = itemID;
            this.count = count;
            this.type = type;
        }

        public Item item {
            get {
                Item item = Singleton<ItemManager>.instance.GetItem(itemID);
                return item;
            }
        }

        /// <summary>
        /// Buying yields a negative price and selling a positive one. For example, 3 units at gold
        /// 50 give -150, and 2 units at sellGold 20 give +40.
        /// </summary>
        public int price {
            get {
                int price = 0;
                var item = this.item;
                if (type == TradeType.Buy) {
                    price -= item.gold * count;
                } else {
                    price += item.sellGold * count;
                }
                return price;
            }
        }
    }

    /// <summary>
    /// The two arrays are read in parallel, so count needs at least as many entries as itemID.
    /// </summary>
    public static List<TradeInfo> GetTradeInfo(int[] itemID, int[] count, TradeInfo.TradeType type) {
        List<TradeInfo> tradeInfo = new List<TradeInfo>();
        for (int i = 0; i < itemID.Length; i++) {
            tradeInfo.Add(new TradeInfo(itemID[i], count[i], type));
        }
        return tradeInfo;
    }

    /// <summary>
    /// The result is the net gold change. For example, -150 + 40 = -110 means the basket costs 110.
    /// </summary>
    public static int TradingPrice(List<TradeInfo> tradeInfo) {
        int price = 0;
        foreach (var item in tradeInfo) {
            price += item.price;
        }
        return price;
    }

    /// <summary>
    /// The gold check runs before the empty check, but an empty list sums to 0 and so still returns
    /// false. Each entry's signed price is added to gold, and player state and events are refreshed
    /// once after all entries are applied.
    /// </summary>
    public bool Trading(List<TradeInfo> tradeInfo) {
        int tradingPrice = TradingPrice(tradeInfo);
        ItemInventory itemInventory = Singleton<ItemManager>.instance.itemInventory;
        var gold = itemInventory.gold;
        if (tradingPrice < 0 && -tradingPrice > gold) return false;
        if (tradeInfo.Count == 0) return false;
        foreach (var item in tradeInfo) {
            var itemID = item.itemID;
            var count = item.count;
            var price = item.price;
            if (item.type == TradeInfo.TradeType.Buy) {
                itemInventory.ChangeItem(itemID, count);
            } else {
                itemInventory.ChangeItem(itemID, -count);
            }
            itemInventory.gold += price;
        }
        Singleton<PlayerManager>.instance.InitializeState();
        Singleton<EventManager>.instance.RefreshEvents();
        return true;
    }

    /// <summary>
    /// totalPrise is the cost already committed. Adding one unit of the item gives the test: with
    /// gold 100, committed 60 and item gold 50, the total is 110 and the check fails.
    /// </summary>
    public static bool CheckPrice(int itemID, int totalPrise) {
        Item item = Singleton<ItemManager>.instance.GetItem(itemID);
        totalPrise += item.gold;
        if (Singleton<ItemManager>.instance.itemInventory.gold < totalPrise)
            return false;
        return true;
    }

    /// <summary>
    /// maximum is the room left for this item. In non-simple mode the price check runs before any
    /// change. In simple mode it runs only when an existing entry grows. A new entry with a
    /// negative value is clamped to 0, removed, and null is returned.
    /// </summary>
    public static TradeInfo ChangeBuyItem(ref List<TradeInfo> list, int itemID, int value, bool checkPrice, bool simpleMode) {
        int maximum = Singleton<ItemManager>.instance.itemInventory.GetMaximum(itemID) -
            Singleton<ItemManager>.instance.itemInventory.Count(itemID);
        TradeInfo t = list.Find(obj => {
            return obj.itemID == itemID && obj.type == TradeInfo.TradeType.Buy;
        });
        if (value > 0) {
            if (checkPrice && !simpleMode) {
                // The basket cost is the negated signed sum, so sales already in the list reduce
                // the cost and a net gain counts as negative cost.
                if (!CheckPrice(itemID, -TradingPrice(list)))
                    return null;
            }
        }
        if (t == null) {
            t = new TradeInfo(itemID, value, TradeInfo.TradeType.Buy);
            list.Add(t);
        } else {
            if (value > 0) {
                if (checkPrice) {
                    if (simpleMode) {
                        if (!CheckPrice(itemID, -TradingPrice(list)))
                            return null;
                    }
                }
            }
            t.count += value;
        }
        // For example, with maximum 3 and an entry of 3, adding 1 gives 4, which is clamped back
        // to 3.
        t.count = CustomUtility.Limit(t.count, 0, maximum);
        if (t.count == 0) {
            list.Remove(t);
            return null;
        }
        return t;
    }

    /// <summary>
    /// Limited by the count actually owned. For example, owning 2 and adding 1 to an entry of 2
    /// clamps back to 2.
    /// </summary>
    public static TradeInfo ChangeSellItem(ref List<TradeInfo> list, int itemID, int value) {
        int count = Singleton<ItemManager>.instance.itemInventory.Count(itemID);
        TradeInfo t = list.Find(obj => {
            return obj.itemID == itemID && obj.type == TradeInfo.TradeType.Sell;
        });

        if (t == null) {
            t = new TradeInfo(itemID, value, TradeInfo.TradeType.Sell);
            list.Add(t);
        } else {
            t.count += value;
        }

        t.count = CustomUtility.Limit(t.count, 0, count);
        if (t.count == 0) {
            list.Remove(t);
            return null;
        }

        return t;
    }
}
