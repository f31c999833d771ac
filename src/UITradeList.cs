using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One side of the trade screen: the shop's items (Buy) or the held items it buys back (Sell),
/// with the basket count of the item under the cursor changed by AddItem and RemoveItem. The rows'
/// texts are drawn by their UITradeItem.
/// </summary>
public class UITradeList : UIBasicItemMenu {
	public UITrade trade;
	public TradeListController controller;
	public ShopManager.TradeInfo.TradeType tradeType;

	void Start() {
		InitializeFixedItemMenu();
	}
	public void RefreshMenu() {
		if(tradeType == ShopManager.TradeInfo.TradeType.Buy) {
			list = new List<Item>(Singleton<ItemManager>.instance.GetItems(trade.items.ToArray()));
		} else {
			// Only what the shop pays for: gold, locations, companions and the like have no sell price.
			list = Singleton<ItemManager>.instance.itemInventory.list.FindAll(i => i.sellGold > 0);
		}
		RefreshFixedItemMenu();
	}
	public void AddItem() {
		if(menu.selectedItem == null) { return; }
		trade.AddItem(menu.selectedItem.name, tradeType);
		RefreshMenuItem();
	}
	public void RemoveItem() {
		if(menu.selectedItem == null) { return; }
		trade.RemoveItem(menu.selectedItem.name, tradeType);
		RefreshMenuItem();
	}
	public void RefreshMenuItem() {
		menu.AllRefreshMenuItem();
	}
}
