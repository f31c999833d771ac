using UnityEngine;
using System.Collections.Generic;
using System.Text;

/// <summary>
/// The item table and the rank drop table, read from TSV files under the data folder.
/// </summary>
public class ItemData : DataScriptableObject
{
	public string path = "Data/items.tsv";
	public string rankDropTablePath = "Data/rankdrop.tsv";
	public List<Item> items;
	public List<RankDropTable> rankDropTables;
	public bool readData = true;

	/// <summary>
	/// For one drop rank (the floor rank, 1 to 24), the item ranks that can drop and the weight of
	/// each, e.g. ranks "1,2,3" with weights "6,3,1".
	/// </summary>
	[System.Serializable]
	public class RankDropTable
	{
		public int dropRank;
		public int[] ranks;
		public float[] weights;

		/// <summary>
		/// An item rank picked by the weights.
		/// </summary>
		public int GetRank()
		{
			return ranks[CustomUtility.Choose(weights)];
		}
	}

	/// <summary>
	/// Null when no item has the ID.
	/// </summary>
	public Item GetItem(int itemID)
	{
		return items.Find(i => i.id == itemID);
	}

	public Item GetItem(string itemName)
	{
		return items.Find(i => i.name == itemName);
	}

	/// <summary>
	/// -1 when no item has the name.
	/// </summary>
	public int GetItemID(string itemName)
	{
		Item item = GetItem(itemName);
		return item == null ? -1 : item.id;
	}

	/// <summary>
	/// The table of the highest drop rank not above dropRank, so ranks past the end of the table use
	/// its last row.
	/// </summary>
	public RankDropTable GetRankDropTable(int dropRank)
	{
		RankDropTable table = null;
		foreach (RankDropTable t in rankDropTables)
		{
			if (t.dropRank <= dropRank && (table == null || t.dropRank > table.dropRank))
			{
				table = t;
			}
		}
		return table;
	}

	/// <summary>
	/// The sprite shown for the item: its icon column, or the common artifact icon when empty.
	/// </summary>
	public string GetItemIconName(Item item)
	{
		if (item == null || string.IsNullOrEmpty(item.icon))
		{
			return "icon_artifact";
		}
		return item.icon;
	}

	public override void Read()
	{
		if (!readData) { return; }
		string itemTsv = CustomUtility.ReadText(Application.dataPath + "/" + path, Encoding.UTF8);
		items = UniCSV.TSVToObjects<Item>(itemTsv);
		Debug.Log("read tsv item data " + path);

		string rankTsv = CustomUtility.ReadText(Application.dataPath + "/" + rankDropTablePath, Encoding.UTF8);
		rankDropTables = UniCSV.TSVToObjects<RankDropTable>(rankTsv);
		Debug.Log("read tsv rank drop data " + rankDropTablePath);
	}
}
