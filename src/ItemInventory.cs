/*
 * Holds item stacks as ItemInventoryData entries keyed by item ID. It adds to, removes from or
 * sets each stack, clamping it to a per-item maximum. Name overloads resolve IDs through the
 * ItemManager singleton and forward to the ID versions. Adds and nonzero sets that store a count
 * raise OnAddItem, and removals of a held item raise OnRemoveItem. Each passes a ChangeInfo that
 * also records how much of the request exceeded the cap. Gold, xp and backpack sizes are stored as
 * ordinary items, and the backpack counts raise the general capacity.
 */
using UnityEngine;
using System.Collections.Generic;
using DarkTonic.MasterAudio;

[System.Serializable]
public class ItemInventory
{
	/// <summary>
	/// GetMaximum uses the first entry whose tag the item carries as that item's cap.
	/// </summary>
	[System.Serializable]
   public class Maximum
    {
		public string tag;
		public int max;
	}
	[System.Serializable]
	public class Extend
	{
		public string tag;
		public int extend;
	}

	public List<Maximum> maximum;

	public event System.Action<ChangeInfo> OnAddItem;
	public event System.Action<ChangeInfo> OnRemoveItem;

	public List<ItemInventoryData> inventory = new List<ItemInventoryData> ();

	/// <summary>
	/// Base capacity before the backpack bonuses in max are added.
	/// </summary>
	int _max = 15;

	/// <summary>
	/// For example, 15 + backpack 5 + extrabackpack 2 gives 22. GetMaximum falls back to this cap
	/// for items that match no Maximum tag.
	/// </summary>
	public int max { get { return _max + backpack + extrabackpack; } }

	/// <summary>
	/// Null entries are removed from inventory itself as a side effect. Items that are null or have
	/// id -1 are then left out of the returned list. The list is new on each call, so callers such
	/// as GetItems may alter it.
	/// </summary>
	public List<Item> list
	{
		get
		{
			inventory.RemoveAll (i => i == null);
			List<Item> itemList = new List<Item> ();
			inventory.ForEach (i=> {
			    itemList.Add(i.item);
	        });
			itemList.RemoveAll (r => r == null || r.id == -1);
			return itemList;
		}
	}	

	/// <summary>
	/// Looks only at the number of entries, not at the quantities they hold.
	/// </summary>
	public bool isEmpty
	{
		get
		{
			if (inventory.Count == 0)
				return true;
			return false;
		}
	}


	/// <summary>
	/// value is the amount actually applied after clamping, and over is the part of the request
	/// that was cut off by the cap. item is looked up through ItemManager on each access.
	/// </summary>
	[System.Serializable]
    public class ChangeInfo
    {
		public enum Type
		{
			Add = 0,
			Remove,
			Set,
			Unknown
		}

		public ChangeInfo(int itemID, Type type, int value, ItemInventoryData data, bool isNew, bool isEmpty, int over)
		{
			this.itemID = itemID;
			this.type = type;
			this.value = value;
			this.over = over;

			this.data = data;
			this.isNew = isNew;
			this.isEmpty = isEmpty;
		}

		public int itemID { get; private set; }
		public Item item { get { return ItemManager.instance.GetItem (itemID); } }
		public Type type { get; private set; }

		public ItemInventoryData data { get; private set; }

		public int value { get; private set; }
		public int over { get; private set; }

		public bool isNew { get; private set; }
		public bool isEmpty { get; private set; }

		public bool isOver { get { return over != 0; } }

		/// <summary>
		/// With no data the name prints as none; otherwise the name and tags come from data.item.
		/// </summary>
		public override string ToString ()
		{
			string name = "none";
			string tagString = "tag :";
			if (data != null)
			{
				Item item = data.item;
				name = item.name;

				foreach(var t in item.tags)
				{
					tagString += " " + t +" ";
				}
			}
			return string.Empty + type + " " + value + " " + name + " " + tagString;
		}
	}

    /// <summary>
    /// Found by stored itemName rather than by ID. The setter goes through SetItem only when no
    /// entry exists, so cap and OnAddItem apply then. An existing entry's count is written
    /// directly, with no cap and no event.
    /// </summary>
    public int xp
	{
		get
		{
			ItemInventoryData invenData = inventory.Find (i => i.itemName == "xp");

			if (invenData == null)
				return 0;

			return invenData.count;
		}
		set 
        { 
            ItemInventoryData invenData = inventory.Find (i => i.itemName == "xp");


			if (invenData == null)
				SetItem (xpItemID, value);
			else
				invenData.count = value;
		}
	}

	public int gold
	{
		get
		{
			ItemInventoryData invenData = inventory.Find (i => i.itemName == "gold");
			if (invenData == null)
				return 0;
			return invenData.count;
		}
		set 
        { 
            // Same split as xp: a missing entry is created through SetItem, and an existing one is
            // overwritten without clamping or events.
            ItemInventoryData invenData = inventory.Find (i => i.itemName == "gold");


			if (invenData == null)
				SetItem (goldItemID, value);
			else
				invenData.count = value;
		}
	}
		
	/// <summary>
	/// Read-only. The count changes through the normal add and remove calls and feeds max directly.
	/// </summary>
	public int backpack
	{
		get
		{
			ItemInventoryData invenData = inventory.Find (i => i.itemName == "backpack");

			if (invenData == null)
				return 0;

			return invenData.count;
		}
	}

	public int extrabackpack
	{
		get
		{
			ItemInventoryData invenData = inventory.Find (i => i.itemName == "extrabackpack");
			if (invenData == null)
				return 0;
			return invenData.count;
		}
	}

	public int goldItemID
	{
		get { return ItemManager.instance.GetItemID ("gold"); }
	}

	public int xpItemID
	{
		get { return ItemManager.instance.GetItemID ("xp"); }
	}

	public int backpackItemID
	{
		get { return ItemManager.instance.GetItemID ("backpack"); }
	}

	/// <summary>
	/// Returns null rather than an empty array when nothing is held. It is index-aligned with
	/// itemCounts, which is the pair of arrays that SetItemInventoryData takes back in.
	/// </summary>
	public int[] itemIDs {
		get { 
			if (inventory.Count == 0)
				return null;
			int[] IDs = new int[inventory.Count];

			for (int i = 0; i < IDs.Length; ++i) {
				IDs [i] = inventory [i].itemID;
			}
			return IDs;
		}
	 }

	public int[] itemCounts {
		get
		{
			if (inventory.Count == 0)
				return null;
			int[] counts = new int[inventory.Count];
			for (int i = 0; i < counts.Length; ++i) {
				counts [i] = inventory [i].count;
			}
			return counts;
		}
	}

    public bool Contains(Item item)
	{
		return inventory.Exists (e => e.item == item);
	}

	public bool Contains(int itemID)
	{
		return inventory.Exists (e => e.itemID == itemID);
	}

	public bool Contains(string itemName)
	{
		return inventory.Exists (e => e.itemName == itemName);
	}

	public bool Exists(int itemID)
	{
		return inventory.Exists (e => e.itemID == itemID);
	}

	/// <summary>
	/// An item that is not held counts as 0.
	/// </summary>
	public int Count(int itemID)
	{
		ItemInventoryData invenData = inventory.Find (i => i.itemID == itemID);

		if (invenData != null)
			return invenData.count;
		return 0;
	}
    /// <summary>
    /// An unknown name also gives 0 instead of failing.
    /// </summary>
    public int Count(string itemName)
	{
		Item item = ItemManager.instance.GetItem (itemName);
		if (item == null)
			return 0;
		return Count (item.id);
	}
    public int Count(Item item)
	{
		return Count (item.id);
	}

	/// <summary>
	/// An item that is not held is never reported as at its maximum.
	/// </summary>
	public bool IsMaximum(int itemID)
	{
		ItemInventoryData invenData = inventory.Find (i => i.itemID == itemID);
		return invenData != null && invenData.isMaximum;
	}
    public bool IsMaximum(string itemName)
	{
		Item item = ItemManager.instance.GetItem (itemName);
		if (item == null)
			return false;
		return IsMaximum (item.id);
	}
    public bool IsMaximum(Item item)
	{
		return IsMaximum (item.id);
	}



	/// <summary>
	/// Replaces the whole list without applying caps or raising events. Two null arrays leave it
	/// empty. Entries with ID -1 are skipped, and each count is read at the same index as its ID,
	/// so itemCounts must be at least as long as itemIndices.
	/// </summary>
	public void SetItemInventoryData(int[] itemIndices, int[] itemCounts)
	{
		inventory = new List<ItemInventoryData>();

		if (itemIndices == null && itemCounts == null)
			return;

      
		for (int i = 0; i < itemIndices.Length; i++)
		{


			if(itemIndices[i] == -1)
                continue;

            inventory.Add(new ItemInventoryData(itemIndices[i], itemCounts[i]));
				
		}
	}

    /// <summary>
    /// Unlike Count(string), this does not check the looked-up item for null before reading its id.
    /// </summary>
    public ChangeInfo SetItem(string name, int count)
	{
		Item item = ItemManager.instance.GetItem (name);
		return SetItem (item.id, count);
	}
    /// <summary>
    /// A count of 0 removes the whole entry, with type Set. Otherwise the stored count is clamped
    /// to the cap, and the excess is reported as over. For example, with a cap of 99, setting 120
    /// stores 99 with over 21. isNew is passed as false even when a new entry is created.
    /// </summary>
    public ChangeInfo SetItem(int itemID, int count)
	{
		if (count == 0)
			return RemoveItem (itemID, ChangeInfo.Type.Set);

		ChangeInfo info = null;

		int over = 0;
		bool isNewItem = false;
		int max = GetMaximum (itemID);
		ItemInventoryData data = GetInventoryData (itemID);
		if (data != null) 
        {
			over = Mathf.Abs (max - (data.count + count));
			if (count > max) {
				over = count - max;
				count = max;
			} else {
				over = 0;
			}


			// Setting to exactly the cap, or above it, stores the cap and fires OnAddItem with
			// type Set.
			if (count <= max) {
				data.count = count;

				info = new ChangeInfo (itemID, ChangeInfo.Type.Set, count, data, isNewItem, false, over);
				if (OnAddItem != null)
					OnAddItem (info);
				return info;   
			}

			return new ChangeInfo (itemID, ChangeInfo.Type.Add, 0, data, false, false, over);
		}

		// No entry exists yet, so the requested count is clamped on its own before the entry is
		// appended.
		over = Mathf.Abs (max - count);
		if (count > max) {
			over = count - max;
			count = max;
		} else {
			over = 0;
		}


		ItemInventoryData newData = new ItemInventoryData (itemID, count);
		inventory.Add (newData);
		info = new ChangeInfo (itemID, ChangeInfo.Type.Set, count, newData,isNewItem, false, over);

		if (OnAddItem != null)
			OnAddItem (info);
		return info;
	}


    public ChangeInfo AddItem(string name, int count)
	{
		Item item = ItemManager.instance.GetItem (name);
		return AddItem (item.id, count);
	}
    /// <summary>
    /// For an existing stack, over = max - (current + count), and a negative value means overflow.
    /// The count is then cut so the stack lands on max. For example, with max 15, holding 10 and
    /// adding 8, over is -3, which becomes 3. The count becomes 5 and the stack 15, reported as
    /// value 5, over 3. A new stack is clamped to max and flagged isNew.
    /// </summary>
    public ChangeInfo AddItem(int itemID, int count)
	{
		int max = GetMaximum (itemID);
		ItemInventoryData data = GetInventoryData (itemID);
		int over = 0;
		ChangeInfo info = null;
		if (data != null) 
        {
			over = max - (data.count + count);
			if (over < 0) {
				over = Mathf.Abs (over);
				count -= over;
			} else
				over = 0;
			
			data.count += count;

			info = new ChangeInfo (itemID, ChangeInfo.Type.Add, count, data, false, false, over);
			if (OnAddItem != null)
				OnAddItem (info);
			return info;
		}

		bool isNew = true;

		over = Mathf.Abs (max - count);
		if (count > max) {
			over = count - max;
			count = max;
		} else {
			over = 0;
		}

		ItemInventoryData newData = new ItemInventoryData (itemID, count);
		inventory.Add (newData);
		info = new ChangeInfo (itemID, ChangeInfo.Type.Add, count, newData, isNew, false, over);

		if (OnAddItem != null)
			OnAddItem (info);

		return info;
	}

    /// <summary>
    /// Targets every catalog item with the tag, not only held ones, and adds count to each. It
    /// returns one ChangeInfo per item.
    /// </summary>
    public List<ChangeInfo> AddItems(string tag, int count)
	{
		List<ChangeInfo> info = new List<ChangeInfo> ();

		List<Item> itemList = new List<Item> (ItemManager.instance.GetItems (tag));
		itemList.ForEach (i =>
			info.Add (AddItem (i.id, count))
		);

		return info;
	}

    public ChangeInfo RemoveItem(string name, int count)
	{
		Item item = ItemManager.instance.GetItem (name);
		return RemoveItem (item.id, count);
	}
    public ChangeInfo RemoveItem(string name)
	{
		Item item = ItemManager.instance.GetItem (name);
		return RemoveItem (item.id);
	}
    /// <summary>
    /// Subtracts count from the stack. At or below zero the entry is dropped from the list and
    /// isEmpty is set. value reports the requested count, not what was held: holding 3 and removing
    /// 5 removes the entry and reports 5. An item that is not held gives type Unknown, null data
    /// and no event.
    /// </summary>
    public ChangeInfo RemoveItem(int itemID, int count)
	{
		ItemInventoryData data = GetInventoryData (itemID);
		bool isEmpty = false;
		ChangeInfo info = null;
		int over = 0;
		if (data != null) 
        {
			data.count -= count;
			if (data.count <= 0) {
				data.count = 0;
				inventory.Remove (data);
				isEmpty = true;
			}

			info = new ChangeInfo (itemID, ChangeInfo.Type.Remove, Mathf.Abs(count), data, false, isEmpty, over);
			if (OnRemoveItem != null)
				OnRemoveItem (info);
			return info;
		}
		return new ChangeInfo (itemID, ChangeInfo.Type.Unknown, 0, data, false, false, over);
	}

    public ChangeInfo RemoveItem(int itemID)
	{
		return RemoveItem (itemID, ChangeInfo.Type.Remove);
	}

    /// <summary>
    /// Drops the entire entry. The event's value is the count held just before removal.
    /// </summary>
    ChangeInfo RemoveItem(int itemID, ChangeInfo.Type type)
	{
		ItemInventoryData data = GetInventoryData (itemID);
		int count = 0;
		if (data != null) 
        {
			count = data.count;

			inventory.Remove (data);
			ChangeInfo info = new ChangeInfo (itemID, type, count, data, false, true, 0);
			
            

			if (OnRemoveItem != null)
				OnRemoveItem (info);
		}
		return null;
	}

    /// <summary>
    /// Uses this inventory's own GetItems, so only held items carrying the tag are reduced.
    /// </summary>
    public List<ChangeInfo> RemoveItems(string tag, int count)
	{
		List<ChangeInfo> info = new List<ChangeInfo> ();

		List<Item> itemList = new List<Item> (GetItems (tag));
		itemList.ForEach (i =>
			info.Add (RemoveItem (i.id, count))
		);

		return info;
	}


    public ChangeInfo ChangeItem(string name, int count)
	{
		Item item = ItemManager.instance.GetItem (name);
		return ChangeItem (item.id, count);
	}
    /// <summary>
    /// The sign of count selects add or remove. Zero changes nothing and returns null without
    /// raising any event.
    /// </summary>
    public ChangeInfo ChangeItem(int itemID, int count)
	{
		if (count > 0)
			return AddItem (itemID, count);
		else if (count < 0)
			return  RemoveItem (itemID, Mathf.Abs (count));

		return null;
	}

	/// <summary>
	/// Clears entries left at zero or below, for example after direct count writes.
	/// </summary>
	public void RefreshInventory()
	{
		inventory.RemoveAll (i => i.count <= 0);
	}

	public ItemInventoryData GetInventoryData(int itemID)
	{
		return inventory.Find (i=>i.itemID == itemID);
	}

	/// <summary>
	/// Compares the resolved Item's name and skips entries whose item does not resolve.
	/// </summary>
	public ItemInventoryData GetInventoryData(string name)
	{
		return inventory.Find (i=>i.item != null && i.item.name == name);
	}

	public ItemInventoryData GetInventoryData(Item item)
	{
		return inventory.Find (i=>i.item == item);
	}

	public List<ItemInventoryData> GetInventoryDataList(string tag)
	{
		return inventory.FindAll (i=>i.ContainsTag (tag)==true);
	}
   

    /// <summary>
    /// index is a position in inventory order, which MoveFirst changes. An out-of-range index gives
    /// null.
    /// </summary>
    public Item GetItem(int index)
	{
		if(index < 0 || index >= inventory.Count)
			return null;

		return inventory [index].item;

	}

	public Item[] GetItems(string tag)
	{
		List<Item> items = list;
		items.RemoveAll (i => i == null);
		items.RemoveAll (i => i.ContainsTag (tag)==false);
		return items.ToArray ();
	}

	public static int firstMaxLevel { get { return 69; } }

	/// <summary>
	/// Checks run in order. An unknown item gets the general max. Item 3 while item 500 is not held
	/// gets firstMaxLevel. Otherwise the first Maximum whose tag the item has is used, and failing
	/// that the general max.
	/// </summary>
	public int GetMaximum(int itemID)
	{
		Item item = ItemManager.instance.GetItem (itemID);
		if (item == null)
			return  max;
		if (itemID == 3 && !Exists (500))
			return firstMaxLevel;

		Maximum maximum = this.maximum.Find(m=>item.ContainsTag(m.tag)==true);
		
		if (maximum != null)
			return maximum.max;
		return max;
	}

   

	/// <summary>
	/// Moves the entry to index 0, keeping the other entries in their relative order.
	/// </summary>
	public void MoveFirst(ItemInventoryData data)
	{
		if (inventory.IndexOf (data) == 0)
			return;
		inventory.Remove (data);
		inventory.Insert (0, data);
	}

    /// <summary>
    /// Positive values add gold and negative values remove it, both through the named gold item.
    /// </summary>
    public ChangeInfo ChangeGold(int value)
	{
		return ChangeItem ("gold", value);
	}

    public ChangeInfo SetGold(int value)
	{
		return SetItem ("gold", value);
	}
}
