/*
 * Shows a buy or sell item list on the shared item menu and buys or sells one unit when an entry
 * is used. The sell flag chosen by SetShopList or SetSellList decides which action runs. Selecting
 * an entry shows a localized description picked by how many units are owned.
 */
using UnityEngine;

public class UIShop : UIBasicItemMenu {
    public UITextMesh description;
    bool sell;

    /// <summary>
    /// Selling rebuilds the list from the inventory so sold-out entries disappear. Buying leaves
    /// the list as it is.
    /// </summary>
    void UseItem(UIMenuItem item) {
        if (item == null) return;
        if (sell) {
            Singleton<ShopManager>.instance.Sell(Singleton<ItemManager>.instance.GetItem(item.name).id, 1);
            SetSellList();
            RefreshMenu();
        } else {
            Singleton<ShopManager>.instance.Buy(Singleton<ItemManager>.instance.GetItem(item.name).id, 1);
        }
    }

    void MenuClose() {
        menu.Close();
    }

    void MenuEnable() {
        menu.isEnabled = true;
    }

    // Use this for initialization
    void Start() {
        InitializeFixedItemMenu();
        menu.OnSelectItem += HandleOnSelectItem;
        menu.OnUseSelectItem += HandleOnUseSelectItem;
        menu.OnChangeToPrentMenu += HandleOnChangeToPrentMenu;

        RefreshMenu();
    }

    private void HandleOnChangeToPrentMenu() {
        RefreshMenu();
    }

    void HandleOnUseSelectItem(UIMenuItem obj) {
        UseItem(obj);
    }

    /// <summary>
    /// A description is shown only for items already owned. With 3 owned the key is name +
    /// "_description_3", and with 1 it is name + "_description". Underscores in the text become
    /// line breaks.
    /// </summary>
    private void HandleOnSelectItem(UIMenuItem item) {
        if (item == null) {
            description.text = string.Empty;
            return;
        }
        int count = Singleton<ItemManager>.instance.itemInventory.Count(item.name);

        if (count == 0) {
            description.text = string.Empty;
            return;
        }

        string textID = string.Empty;

        string descriptionText = string.Empty;

        if (count > 1) {
            textID = string.Empty + item.name + "_description_" + count;
            descriptionText = Singleton<GameManager>.instance.GetText(textID);
            descriptionText = descriptionText.Replace('_', '\n');
        } else {
            textID = string.Empty + item.name + "_description";
            descriptionText = Singleton<GameManager>.instance.GetText(textID);
            descriptionText = descriptionText.Replace('_', '\n');
        }

        description.text = descriptionText;
    }

    // Update is called once per frame
    void Update() {
    }

    void OnEnable() {
        RefreshMenu();
    }

    /// <summary>
    /// The description is re-read after the rebuild because the selected entry may have changed.
    /// </summary>
    public void RefreshMenu() {
        RefreshFixedItemMenu();
        HandleOnSelectItem(menu.selectedItem);
    }

    public void SetShopList(int[] items) {
        sell = false;
        // Copies the looked-up items into a new list, while SetSellList uses the inventory's own
        // list object.
        list = new System.Collections.Generic.List<Item>(Singleton<ItemManager>.instance.GetItems(items));
    }

    public void SetSellList() {
        sell = true;
        list = Singleton<ItemManager>.instance.itemInventory.list;
    }
}
