/*
 * Renders one row of a trade list. The row shows the item's localized name, the owned count, the
 * quantity in the UITrade basket and a buy or sell unit price. It redraws on enable, on the menu
 * item's refresh event and every frame, so it follows basket changes without being told.
 */
using UnityEngine;

public class UITradeItem : MonoBehaviour {
    public UITrade trade;
    public UIMenuItem menuItem;
    public UITextMesh textMesh;
    public UITextMesh priceTextMesh;
    public ItemInventoryData inventoryData;
    public ShopManager.TradeInfo.TradeType tradeType;

    void Start() {
        menuItem.OnRefresh += HandleOnRefresh;
    }

    public void Refresh() {
        DoSetText();
    }

    void HandleOnRefresh() {
        DoSetText();
    }

    void Update() {
        DoSetText();
    }

    void OnEnable() {
        DoSetText();
    }

    /// <summary>
    /// The row does nothing until a trade is assigned, and its inventory data is fetched again on
    /// each redraw.
    /// </summary>
    void DoSetText() {
        if (trade == null) return;

        inventoryData = Singleton<ItemManager>.instance.itemInventory.GetInventoryData(menuItem.name);
        int price = 0;

        // An unnamed row keeps price 0, which the end of this method shows as blank.
        if (menuItem.name != string.Empty) {
            if (tradeType == ShopManager.TradeInfo.TradeType.Sell) {
                price = Singleton<ItemManager>.instance.GetItemSellPrice(menuItem.name);
            } else {
                price = Singleton<ItemManager>.instance.GetItemPrice(menuItem.name);
            }
        }

        var tradeInfo = trade.GetTradeInfo(menuItem.name, tradeType);

        int count = 0;

        if (tradeInfo != null && tradeInfo.type == tradeType) {
            count = tradeInfo.count;
        }

        string text = menuItem.name;
        string addText = string.Empty;
        string tradeText = string.Empty;

        // A sell row shows the owned count only above 1, while a buy row shows it from 1. With 1
        // owned, the sell row shows just the name and the buy row shows "name (1)".
        if (tradeType == ShopManager.TradeInfo.TradeType.Sell) {
            if (inventoryData != null && inventoryData.count > 1) {
                addText = " (" + inventoryData.count + ")";
            }
        } else {
            if (inventoryData != null && inventoryData.count > 0) {
                addText = " (" + inventoryData.count + ")";
            }
        }

        // The basket quantity is appended as " x n " only when this row's item is in the basket.
        if (count != 0) {
            tradeText = " x " + count + " ";
        }

        textMesh.text = Singleton<GameManager>.instance.textData.GetText(text) + addText + tradeText;

        if (price == 0) {
            priceTextMesh.text = string.Empty;
        } else {
            priceTextMesh.text = string.Empty + price;
        }
    }

    public void SetText() {
        DoSetText();
    }

    public void SetText(string name) {
        menuItem.name = name;
        DoSetText();
    }
}
