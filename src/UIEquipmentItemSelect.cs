/*
 * Lists inventory items for the slot chosen on the equipment screen and equips the one the player
 * uses. UIEquipment sets itemTag and itemType before each RefreshMenu. The list is then loaded
 * from the inventory by tag, filtered by OnCreateList subscribers, optionally sorted by id and
 * drawn. Highlighting an entry shows its localized description plus the stat change that equipping
 * it would cause.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;


public class UIEquipmentItemSelect : UIBasicItemMenu
{
    /// <summary>
    /// Last highlighted entry, set by HandleOnSelectItem.
    /// </summary>
    public UIMenuItem selectedItem;
    public string itemTag;
    public string itemType;
    public UIEquipment uiEquipment;
    public UITextMesh description;
	public BasicMenuController	controller;

    public bool sortItemID = false;     ///< ID順に並び替え

    /// <summary>
    /// Invoked after the list is loaded and before it is sorted, so subscribers can remove entries
    /// from list.
    /// </summary>
    public System.Action OnCreateList;

    /// <summary>
    /// 対象となるアイテムの所持判定
    /// </summary>
    /// <returns><c>true</c>, if item was containse, <c>false</c> otherwise.</returns>
    /// <param name="tag">Tag.</param>
    public bool ContainsItem(string tag)
    {
        // Returns true when the inventory has at least one item for the tag; OnCreateList
        // filtering is not applied here.
        ItemInventory itemInventory = Singleton<ItemManager>.instance.itemInventory;
        Item[] items = itemInventory.GetItems(tag);
        if (items.Length == 0)
        {
            return false;
        }
        return true;
    }
    
    private void UseItem(UIMenuItem item)
    {
        // Menu item names serve as item keys: GetItem(item.name) supplies the id that is equipped
        // into itemType.
        if (item == null)
        {
            return;
        }
        // 装備する
        Singleton<PlayerManager>.instance.Equipment(itemType, Singleton<ItemManager>.instance.GetItem(item.name).id);
        // リフレッシュ
        if (uiEquipment != null)
        {
            // Slot captions are refreshed and the controller cancelled only when a screen is
            // linked.
            uiEquipment.RefreshEquipmentMenu();
            controller.Cansel();
        }
    }

    private void MenuClose()
    {
        menu.Close();
    }

    private void MenuEnable()
    {
        menu.isEnabled = true;
    }

    // Use this for initialization
    private void Start()
    {
        // The fixed item menu is initialized before handlers are attached and the first refresh
        // runs.
        InitializeFixedItemMenu();
        menu.OnSelectItem += HandleOnSelectItem;
        menu.OnUseSelectItem += HandleOnUseSelectItem;
        menu.OnChangeToPrentMenu += HandleOnChangeToPrentMenu;
        RefreshMenu();
    }

    private void HandleOnChangeToPrentMenu()
    {
        RefreshMenu();
    }

    private void HandleOnUseSelectItem(UIMenuItem obj)
    {
        UseItem(obj);
    }
    private void HandleOnSelectItem(UIMenuItem menuItem)
    {        
        if (menuItem == null)
        {            
            return;
        }
        // The description key is the item name plus "_description"; underscores in the fetched
        // text become line breaks.
        selectedItem = menuItem;
        string descriptionID = string.Empty;
        string str = string.Empty;
        // アイテムセレクトの解説
        descriptionID += menuItem.name + "_description";
        str = Singleton<GameManager>.instance.GetText(descriptionID);
		str = str.Replace('_', '\n');

        /// 装備者が現在のステータスに与える変化を追加
        CharacterState equipmentStateData = Singleton<PlayerManager>.instance.stateData.GetEquipmentData(menuItem.name);
        // The stat change is appended only when state data exists for this item, with its fields
        // joined by spaces.
        if (equipmentStateData != null)
        {
            str += ("\n" + equipmentStateData.ToText(" "));      // 装備可能なら変化表示
        }
        description.text = str;
    }

    // Update is called once per frame
    private void Update()
    {
    }
    private void OnEnable()
    {
        RefreshMenu();
    }

    /// <summary>
    /// メニュー更新
    /// </summary>
    public void RefreshMenu()
    {
        // Order matters: load and filter, sort, redraw, then update the description for the
        // current selection.
        _CreateList();    
        if (sortItemID == true)
        {
            list = list.OrderBy(s => s.id).ToList();
        }
        RefreshFixedItemMenu();
        
        HandleOnSelectItem(menu.selectedItem);
    }


    /// <summary>
    /// メニュー更新用　リストを更新
    /// </summary>
    void _CreateList()
    {
        ItemInventory itemInventory = Singleton<ItemManager>.instance.itemInventory;
        list = new List<Item>(itemInventory.GetItems(itemTag));
        if (OnCreateList != null)
        {
            OnCreateList();     //普通にやるとResfreshMenuで呼ばれているのでSetHiddenができなくなる。
        }

    }
}
