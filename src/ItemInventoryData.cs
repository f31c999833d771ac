using UnityEngine;

/// <summary>
/// One stack in the inventory: an item ID and how many are carried. The item itself is looked up
/// in the item table each time.
/// </summary>
[System.Serializable]
public class ItemInventoryData
{
	public int itemID;
	public int count;

	public ItemInventoryData(int itemID, int count)
	{
		this.itemID = itemID;
		this.count = count;
	}

	/// <summary>
	/// Null when the ID is not in the item table.
	/// </summary>
	public Item item
	{
		get { return Singleton<ItemManager>.instance.GetItem(itemID); }
	}

	public string itemName
	{
		get
		{
			Item i = item;
			return i == null ? string.Empty : i.name;
		}
	}

	/// <summary>
	/// The stack has reached the inventory's cap for this item.
	/// </summary>
	public bool isMaximum
	{
		get { return count >= Singleton<ItemManager>.instance.itemInventory.GetMaximum(itemID); }
	}

	public bool ContainsTag(string tag)
	{
		Item i = item;
		return i != null && i.ContainsTag(tag);
	}
}
