/*
 * Handles the Buy, Sell and Cancel choices of the shop's first menu. Buy and Sell fill UIShop
 * through ShopManager before opening it as a child menu, and Cancel closes the shop.
 */
using UnityEngine;

public class UIShopSelect : MonoBehaviour {
    public UIBasicMenu menu;

    void UseItem(UIMenuItem item) {
        if (item == null) return;
        // The choices are matched by menu item name, so renaming those items breaks this routing.
        if (item.name == "Buy") {
            Singleton<ShopManager>.instance.SetShopList();
            menu.ChangeToChildMenu("UIShop", true, -2);
        }
        if (item.name == "Sell") {
            Singleton<ShopManager>.instance.SetSellList();
            menu.ChangeToChildMenu("UIShop", true, -2);
        }
        if (item.name == "Cancel") {
            Singleton<ShopManager>.instance.CloseShop();
        }
    }

    // Use this for initialization
    void Start() {
        menu.OnSelectItem += HandleOnSelectItem;
        menu.OnUseSelectItem += HandleOnUseSelectItem;
    }

    /// <summary>
    /// Child menus are disabled each time this menu becomes visible.
    /// </summary>
    void OnEnable() {
        menu.SetEnableChildren(false);
    }

    void HandleOnUseSelectItem(UIMenuItem obj) {
        UseItem(obj);
    }

    void HandleOnSelectItem(UIMenuItem item) {

    }
}
