/*
 * Drives a quest item menu that shows a localized description for the highlighted item, choosing
 * the text by how many of that item the inventory holds. The fixed item list is built in Start and
 * rebuilt on every enable, and then the description follows the current selection.
 */
using UnityEngine;

public class UIQuest : UIBasicItemMenu
{
//----------------------------------------------------
	public UITextMesh description;
//----------------------------------------------------
	void UseItem(UIMenuItem item)
	{
		if (item == null)
			return;
		
		if (!menu.isEnabled)
		{
			return;
		}
	}

	void MenuClose()
	{
		menu.Close();
	}
	
	void MenuEnable()
	{
		menu.isEnabled = true;
	}
//----------------------------------------------------	
	void Start()
	{
		InitializeFixedItemMenu();
		
		menu.OnSelectItem += HandleOnSelectItem;
		menu.OnUseSelectItem += HandleOnUseSelectItem;

		RefreshMenu();
	}

	void HandleOnUseSelectItem(UIMenuItem obj)
	{
		UseItem(obj);
	}

	/// <summary>
	/// With no item or a count of zero, the text is cleared. With more than one, the key includes
	/// the count: an item "Key" held 3 times reads "Key_description_3", and one held once reads
	/// "Key_description". Underscores in the text become line breaks.
	/// </summary>
	void HandleOnSelectItem(UIMenuItem item)
	{
		if (item == null)
		{
			description.text = string.Empty;
			return;
		}
		int count = Singleton<ItemManager>.instance.itemInventory.Count(item.name);
		if (count == 0)
		{
			description.text = string.Empty;
			return;
		}
		string itemName = string.Empty;
		string temp = string.Empty;
		if (count > 1)
		{
			itemName = string.Empty + item.name + "_description_" + count;
			temp = Singleton<GameManager>.instance.GetText(itemName);
			temp = temp.Replace('_', '\n');
		}
		else
		{
			itemName = string.Empty + item.name + "_description";
			temp = Singleton<GameManager>.instance.GetText(itemName);
			temp = temp.Replace('_', '\n');
		}
		
		description.text = temp;
	}
//----------------------------------------------------
	void Update()
	{

	}
//----------------------------------------------------
	void OnEnable()
	{
		RefreshMenu();
	}
//----------------------------------------------------
	public void RefreshMenu()
	{
		// The list is built first, then the fixed menu, then the description for whichever item is
		// now selected.
		CreateList();
		RefreshFixedItemMenu();
		HandleOnSelectItem(menu.selectedItem);
	}
}
