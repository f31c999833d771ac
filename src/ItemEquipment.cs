using UnityEngine;
using System;

/// <summary>
/// The one item the player holds out on the map (kept in PlayerData.equippedItemID). Holding or
/// putting away an item is announced, so the map events can check their conditions again.
/// </summary>
public class ItemEquipment : Singleton<ItemEquipment>
{
	public event Action<Item> OnEquip;
	public event Action<Item> OnUnequip;

	/// <summary>
	/// Null while nothing is held.
	/// </summary>
	public Item equipmentItem { get; private set; }

	/// <summary>
	/// Holds the item with the ID, or nothing for -1 or an unknown ID; the item held before is put
	/// away first.
	/// </summary>
	public void SetEquipment(int itemID)
	{
		Item item = itemID == -1 ? null : Singleton<ItemManager>.instance.GetItem(itemID);
		if (equipmentItem == item)
		{
			return;
		}

		Item previous = equipmentItem;
		equipmentItem = null;
		if (previous != null && OnUnequip != null)
		{
			OnUnequip(previous);
		}

		equipmentItem = item;
		if (item != null && OnEquip != null)
		{
			OnEquip(item);
		}
	}

	public bool IsEquipped(int itemID)
	{
		return equipmentItem != null && equipmentItem.id == itemID;
	}
}
