/*
 * Scene-wide singleton in front of an ItemData catalog. Lookups by ID or name are forwarded to the
 * catalog. List queries copy its items and filter them by tag or rank. It also holds an
 * ItemInventory, and the inventory code reaches the catalog through ItemManager.instance.
 */
using UnityEngine;
using System.Collections.Generic;

public class ItemManager : Singleton<ItemManager> {

	public ItemData itemData;
	public ItemInventory itemInventory;

	public List<Item> items
	{
		get { return itemData.items; }
	}

    public Item GetItem(int itemID)
	{
		return itemData.GetItem (itemID);
	}

    public Item GetItem(string itemName)
	{
		return itemData.GetItem (itemName);
	}

    public int GetItemID(string itemName)
	{
		return itemData.GetItemID (itemName);
	}

    /// <summary>
    /// Gives one result per ID, in input order, holding whatever GetItem returns for each.
    /// </summary>
    public Item[] GetItems(int[] itemID)
	{
		List<Item> items = new List<Item> ();
		foreach (int id in itemID) {
			items.Add(GetItem (id));
		}
		return items.ToArray ();
	}

	/// <summary>
	/// Gets the items. element has given tag all of it.
	/// </summary>
	/// <returns>The items.</returns>
	/// <param name="tag">Tag.</param>
	public Item[] GetItems(string tag)
	{
		// Filters a copy so that RemoveAll leaves the catalog's own list intact.
		List<Item> itemList = new List<Item> (items);

		itemList.RemoveAll (i => i.ContainsTag (tag) == false);

		return itemList.ToArray ();
	}

	public Item[] GetItems(int rank)
	{
		List<Item> itemList = new List<Item> (items);
		itemList.RemoveAll (i => (i.rank != rank));
		return itemList.ToArray ();
	}

    /// <summary>
    /// Reads the buy price without a null check on the looked-up item.
    /// </summary>
    public int GetItemPrice(int itemID)
	{
		Item item = GetItem (itemID);
		return item.gold;
	}

    public int GetItemPrice(string itemName)
	{
		Item item = GetItem (itemName);
		return item.gold;
	}

    /// <summary>
    /// sellGold is a separate field from the buy price in gold.
    /// </summary>
    public int GetItemSellPrice(int itemID)
	{
		Item item = GetItem (itemID);
		return item.sellGold;
	}

    public int GetItemSellPrice(string itemName)
	{
		Item item = GetItem (itemName);
		return item.sellGold;
	}
}
