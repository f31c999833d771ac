/*
 * Drives an equipment screen that lists the player's equipped slots, either gear or skills
 * depending on the skill flag, and opens a child item picker for the highlighted slot. Slot
 * captions come from PlayerManager's equipped id list: a slot shows the equipped item's name, or
 * its slot type name when the id is -1. Highlighting a slot pushes that slot's tag and type into
 * the UIEquipmentItemSelect. The picker then rebuilds its candidate list and calls back through
 * OnCreateList so this class can filter it. Using a slot switches to the picker and plays ease-in
 * animations, a Rewired "Action" press empties the current slot, and ComparisonEquipment toggles a
 * comparison board. Start wires these events and builds the menu; OnEnable and OnDisable reset
 * easing and refresh captions.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;
using System.Linq;

public class UIEquipment : MonoBehaviour
{
    public UIBasicMenu          menu;
    public UIEquipmentItemSelect      itemSelect;
    public UIBasicMenu          equipmentItem;
    /// <summary>
    /// Easers played when the item picker opens (In) and closes (Out); each open or close finishes
    /// one list and starts the other.
    /// </summary>
    public List<EaserPosition>       itemSelectIn;
    public List<EaserPosition>       itemSelectOut;
    public List<EaserPosition>       comparisonIn;            // 比較ボードイン
    public List<EaserPosition>       comparisonOut;           // 比較ボードアウト
    /// <summary>
    /// True while the comparison board is shown; cleared on return to the slot list and on disable.
    /// </summary>
    public bool isComparison;
    /// <summary>
    /// Switches every lookup between skill slots and equipment slots: which id list is read, which
    /// captions are used and how the picker list is filtered.
    /// </summary>
    public bool skill = false;

    /// <summary>
    /// Slot definitions held by PlayerManager; a slot matches a menu item when its equipmentType
    /// string equals the menu item's name.
    /// </summary>
    public PlayerManager.EquipmentType[] equipmentType
    {
        get
        {
            return Singleton<PlayerManager>.instance.equipmentType;
        }
    }

    public string removeSound
    {
        get { return "AA2SE_Poison"; }
    }
    public string equipSound
    {
        get { return "AA2SE_Open3"; }
    }

	/// <summary>
	/// Builds a new list from the manager's equipped ids, one per slot, where -1 marks an empty
	/// slot.
	/// </summary>
	private List<int> GetList()
	{
		List<int> list = null;

		if( skill )
		{
			list = new List<int>(Singleton<PlayerManager>.instance.equipment.skillList);
		}
		else
		{
			list = new List<int>(Singleton<PlayerManager>.instance.equipment.equipmentList);
		}

		return list;
	}

	/// <summary>
	/// Slot captions, read by index in the same order as the ids from GetList.
	/// </summary>
	private string[] GetTypeName()
	{
		if( skill )
		{
			return Singleton<PlayerManager>.instance.skillEquipmentTypeName;
		}

		return Singleton<PlayerManager>.instance.equipmentTypeName;
	}
	

	/// <summary>
	/// In skill mode, disables every slot menu item whose name contains "ActiveSkill"; in equipment
	/// mode it returns without changes.
	/// </summary>
	public void SetSkillMenu()
	{
		// アクティブスキルは発動できない
		if( skill == false )
		{
			return;
		}

		List<UIMenuItem> found = menu.menu.items.FindAll( m => m.name.Contains( "ActiveSkill" ) == true );
		for( int i = 0 ; i < found.Count ; ++i )
		{
			found[ i ].isEnabled = false;
		}
	}

    /// <summary>
    /// 装備メニューを作成
    /// </summary>
    public void CreateEquipmentMenu()
    {
		// One name per slot, but only the first min(captions, slots) entries are filled: with 5
		// slots and 4 captions the fifth name stays null.
		List<int> plist = GetList();
        string[] names = new string[plist.Count];

		string[] texts = GetTypeName();
        for (int i = 0; i < Mathf.Min(texts.Length, names.Length); ++i)
        {
            names[i] = texts[i];

			// An id of -1 keeps the slot caption, and so does an id for which GetItem returns
			// null.
			if( plist[ i ] != -1 )
			{
				Item item = Singleton<ItemManager>.instance.GetItem( plist[ i ] );
				if( item != null )
				{
					names[ i ] = item.name;
				}
			}
        }

        // Rebuilds from scratch: old items are removed, the factory creates one item per name,
        // then the items are sorted.
        equipmentItem.menu.AllRemoveMenuItem();
        UIBasicMenuFactory factory = equipmentItem.menu.itemFactory as UIBasicMenuFactory;
        factory.menuNames = names;
        factory.CreateItems();

        equipmentItem.menu.SortItems();
    }

    /// <summary>
    /// 装備メニューを更新
    /// </summary>
    public void RefreshEquipmentMenu()
    {
        // There is nothing to relabel until CreateEquipmentMenu has built the items.
        if (equipmentItem.menu.items.Count == 0)
        {
            return;
        }

		List<int> plist = GetList();
		string[] texts = GetTypeName();

        // Relabels the existing items in place instead of rebuilding them, so menu item i must
        // still belong to slot i.
        for (int i = 0; i < Mathf.Min( texts.Length, plist.Count); ++i)
        {
            string name = texts[i];

			if( plist[ i ] != -1 )
			{
				name = Singleton<ItemManager>.instance.GetItem( plist[i] ).name;
			}
            
            // Every UIMenuItemSetText under the item, inactive ones included, receives the same
            // caption.
            List<UIMenuItemSetText> textMenuItems = new List<UIMenuItemSetText>(equipmentItem.menu.items[i].gameObject.GetComponentsInChildren<UIMenuItemSetText>(true));
            textMenuItems.ForEach(t => { t.SetText(name); });
        }
    }

    /// <summary>
    /// アイテムセレクトの説明を更新
    /// </summary>
    public void SetItemSelectDescription()
    {
        if (equipmentItem.menu.items.Count == 0)
        {
            return;
        }
	}

    /// <summary>
    /// Itemセレクトメニューを開く
    /// </summary>
    /// <param name="item">Item.</param>
    private void UseItem(UIMenuItem item)
    {
        if (item == null)
        {
            return;
        }
        // Finds the slot definition for the used menu item; if the inventory has no item with its
        // tag, the picker is not opened.
        foreach (var e in equipmentType)
        {                       
            if (e.equipmentType == item.name)
            {                
                if (!itemSelect.ContainsItem(e.itemTag))
                {                    
                    break;
                }
                itemSelect.menu.ResetCursor();
                // アイテム選択場面
                menu.ChangeToChildMenu("UIEquipmentItemSelect", true);
                // コンポーネント付け外し
                itemSelectIn.ForEach(f => f.StartEase());
                // The reverse of HandleOnChangeToPrentMenu, which finishes the In list and starts
                // the Out list.
                itemSelectOut.ForEach(f => f.Finish());
                break;
            }
        }
    }
    /// <summary>
    /// 何かを装備を取り外す.
    /// </summary>
    /// <param name="data">Data.</param>
    private void RemoveEquipment(InputActionEventData data)
    {
        // The input delegate stays registered while the object is hidden, so presses made then are
        // ignored here.
        if (!gameObject.activeSelf)
        {
            return;
        }
        // Plays the remove sound, empties the picker's current slot type by equipping -1, then
        // refreshes both the slot captions and the picker list.
        Singleton<GameManager>.instance.PlaySound(removeSound);
        // 外す
        Singleton<PlayerManager>.instance.Equipment(itemSelect.itemType, -1);
        // 再表示
        RefreshEquipmentMenu();
        itemSelect.RefreshMenu();
    }
    /// <summary>
    /// 比較ボード開閉
    /// </summary>
    /// <param name="data">Data.</param>
    private void ComparisonEquipment(InputActionEventData data)
    {
        // Toggles only while the screen is active and the slot menu is disabled.
        if (!gameObject.activeSelf)
        {
            return;
        }
        if (menu.isEnabled)
        {
            return;
        }
        // Each toggle finishes the opposite ease list before starting the new one, so a second
        // press reverses the board.
        isComparison = !isComparison;
        if (isComparison)
        {
            comparisonOut.ForEach(f => f.Finish());
            comparisonIn.ForEach(f => f.StartEase());
        }
        else
        {
            comparisonIn.ForEach(f => f.Finish());
            comparisonOut.ForEach(f => f.StartEase());
        }
    }

    // Use this for initialization
    private void Start()
    {
        // Hooks the picker's list filter, slot highlight and use, return from the picker, and the
        // equip sound before the menu is built.
        itemSelect.OnCreateList += HandleOnCreateList;
        menu.OnSelectItem += HandleOnSelectItem;
        menu.OnUseSelectItem += HandleOnUseSelectItem;
        itemSelect.menu.OnChangeToPrentMenu += HandleOnChangeToPrentMenu;
        Singleton<PlayerManager>.instance.OnEquipment += HandleOnEquipment;

        // 装備を外す
        Rewired.Player playerInput = ReInput.players.GetPlayer(0);
        // Registered once in Start and removed in OnDestroy.
        playerInput.AddInputEventDelegate(RemoveEquipment, UpdateLoopType.Update, InputActionEventType.ButtonJustPressed, "Action");
        // Builds the items, captions them, then pushes the highlighted slot's tag and type into
        // the picker.
        CreateEquipmentMenu();
        RefreshEquipmentMenu();
        HandleOnSelectItem(menu.selectedItem);
    }

    private void OnDestroy()
    {
        // The delegate is removed only when Rewired reports ready and player 0 exists, since both
        // may be gone by the time this object is destroyed.
        if (ReInput.isReady)
        {
            Rewired.Player playerInput = ReInput.players.GetPlayer(0);
            if (playerInput != null)
            {
                playerInput.RemoveInputEventDelegate(RemoveEquipment);
            }
        }
    }

    /// <summary>
    /// Responds to PlayerManager's equip event: true plays the equip sound, false the remove sound.
    /// </summary>
    private void HandleOnEquipment(bool isEquipping)
    {
        if (isEquipping)
        {
            Singleton<GameManager>.instance.PlaySound( equipSound );
        }
        else
        {
            Singleton<GameManager>.instance.PlaySound( removeSound );
        }
    }


    private void HandleOnCreateList()
    {
		// Runs after the picker loads items by tag and before it sorts and shows them, so what is
		// removed here is what the picker hides. In skill mode, skills already in the active or
		// passive lists are dropped. Otherwise an equipped relic is hidden unless the inventory
		// holds more than one: with a count of 2 it stays listed, with 1 it is removed.
		if( skill )
		{
			// 発動しているスキルを削除
			itemSelect.list.RemoveAll( r => Singleton<PlayerManager>.instance.equipment.activeSkills.Contains( r.id ) == true );
			// 発動しているスキルを削除
			itemSelect.list.RemoveAll( r => Singleton<PlayerManager>.instance.equipment.passiveSkills.Contains( r.id ) == true ); 
		}
		else
		{
			// 同じ装飾品は表示しない
			// 装飾品が、所持数が２以上ではない場合、カットする
			itemSelect.list.RemoveAll( r => Singleton<PlayerManager>.instance.equipment.relics.Contains( r.id ) == true &&
			                          Singleton<ItemManager>.instance.itemInventory.Count( r.id ) <= 1 );
		}
    }

    private void HandleOnChangeToPrentMenu()
    {
        // Returning to the slot list also closes the comparison board.
        if (isComparison)
        {
            comparisonIn.ForEach(f => f.Finish());
            comparisonOut.ForEach(f => f.StartEase());
            isComparison = false;
        }
		// The picker's selection index is set to -1 and its ease reversed.
		itemSelect.menu.selectedItemIndex = -1;
        itemSelectIn.ForEach(f => f.Finish());
        itemSelectOut.ForEach(f => f.StartEase());
    }
    private void OnDisable()
    {
        // Every easer is finished and none started, and the comparison flag is cleared.
        comparisonIn.ForEach(f => f.Finish());
        comparisonOut.ForEach(f => f.Finish());
        itemSelectIn.ForEach(f => f.Finish());
        itemSelectOut.ForEach(f => f.Finish());
        isComparison = false;
    }
    /// <summary>
    /// 見た目
    /// </summary>
    private void OnEnable()
    {
        transform.localPosition = Vector3.zero;  // 配置のずれを直すための呪い
        // Child menus are disabled before captions and picker contents are refreshed, since
        // equipment may have changed while the screen was hidden.
        menu.SetEnableChildren(false);
        RefreshEquipmentMenu();
        HandleOnSelectItem(menu.selectedItem);
    }
    private void HandleOnUseSelectItem(UIMenuItem obj)
    {                
        UseItem(obj);
    }
    private void HandleOnSelectItem(UIMenuItem item)
    {
        if (item == null)
        {
            return;
        }
        foreach (var e in equipmentType)
        {
            if (e.equipmentType == item.name)
            {
                itemSelect.itemTag = e.itemTag;
                itemSelect.itemType = e.equipmentType;
				// Highlighting a slot retargets the picker: the tag selects which inventory items
				// are listed, and the type is the slot that the picker and RemoveEquipment write
				// to.
				itemSelect.menu.selectedItemIndex = -1;
                itemSelect.RefreshMenu();
                break;
            }
        }
    }
}
