using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One row of the item table (ItemData): each public field is a column of the same name, and tags
/// are separated by '|'. gold is the shop price and sellGold what the shop pays back; weight is the
/// item's chance among the battle drops.
/// </summary>
[System.Serializable]
public class Item
{
	public int id = -1;
	public string name = string.Empty;
	public int rank;
	public int gold;
	public int sellGold;
	public float weight;
	public string icon = string.Empty;
	public List<string> tags = new List<string>();

	public bool ContainsTag(string tag)
	{
		return tags != null && tags.Contains(tag);
	}

	/// <summary>
	/// The player can pay the price and still has room for one more.
	/// </summary>
	public bool isAvailable
	{
		get
		{
			ItemInventory itemInventory = Singleton<ItemManager>.instance.itemInventory;
			return itemInventory.gold >= gold && !itemInventory.IsMaximum(id);
		}
	}

	/// <summary>
	/// Pays the price of one; the shop adds the item itself.
	/// </summary>
	public void Buy()
	{
		Singleton<ItemManager>.instance.itemInventory.ChangeGold(-gold);
	}

	/// <summary>
	/// Takes the sell price of one; the shop removes the item itself.
	/// </summary>
	public void Sell()
	{
		Singleton<ItemManager>.instance.itemInventory.ChangeGold(sellGold);
	}
}
