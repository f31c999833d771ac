/*
 * Holds a player's equipped item IDs in three integer lists (equipment slots, active skills and
 * passive skills), where -1 marks an empty slot. Initialize sizes each list from its count field.
 * Update pads the equipment list and blanks any ID the item inventory no longer holds. Skill
 * getters resolve IDs to Item objects through the ItemManager singleton.
 */
using System;
using System.Collections.Generic;

[Serializable]
public class PlayerEquipment
{
	public int equipmentsCount;
	public int activeSkillsCount;
	public int passiveSkillsCount;
	
	public List<int> equipments;
	public List<int> activeSkills;
	public List<int> passiveSkills;
	
	/// <summary>
	/// Each list property builds a new List, so a caller can change the result without touching the
	/// stored lists.
	/// </summary>
	public List<int> equipmentList
	{
	    get
	    {
			List<int> temp = new List<int>();
			temp.AddRange(equipments);
			return temp;
	    }
	}
	public List<int> skillList
	{
	    get
	    {
			List<int> temp = new List<int>();
			temp.AddRange(activeSkills);
			temp.AddRange(passiveSkills);
			return temp;
	    }
	}
	public List<int> activeSkillList
	{
	    get
	    {
			List<int> temp = new List<int>();
			temp.AddRange(activeSkills);
			return temp;
	    }
	}
	public List<int> passiveSkillList
	{
	    get
	    {
			List<int> temp = new List<int>();
			temp.AddRange(passiveSkills);
			return temp;
	    }
	}
	/// <summary>
	/// Holds only the first two relic slots, positions 5 and 6.
	/// </summary>
	public List<int> relics
	{
	    get
	    {
			List<int> temp = new List<int>();
			temp.Add(relic);
			temp.Add(relic2);
			return temp;
	    }
	}
	
	/// <summary>
	/// Slot positions are fixed, and each getter needs equipments to be longer than its index,
	/// which Initialize or Update gives only when equipmentsCount is large enough.
	/// </summary>
	public int weapon{get{return equipments[0];}}
	public int offhand{get{return equipments[1];}}
	public int head{get{return equipments[2];}}
	public int chest{get{return equipments[3];}}
	public int feet{get{return equipments[4];}}
	public int relic{get{return equipments[5];}}
	public int relic2{get{return equipments[6];}}
	public int relic3{get{return equipments[7];}}
	public int relic4{get{return equipments[8];}}
	public int relic5{get{return equipments[9];}}
	
	/// <summary>
	/// Maps a slot name to its position in equipments; any other name, including the relics past
	/// the second, gives -1.
	/// </summary>
	public int GetEquipmentsIndex(string type)
	{
		switch (type) 
		{
		case "Weapon":
			return 0;
		case "Off-Hand":
			return 1;
		case "Head":
			return 2;
		case "Chest":
			return 3;
		case "Feet":
			return 4;
		case "Relic":
			return 5;
		case "Relic2":
			return 6;
		default:
			return -1;
		}
		
	}
	
	public List<ItemInventoryData> companions
	{
	    get
	    {
			return Singleton<ItemManager>.instance.itemInventory.GetInventoryDataList("companion");
	    }
	}
	
	public Item GetActiveSkill(int index)
	{
		// An index at or past the end, or a slot holding -1, yields null instead of a lookup.
		if (index >= activeSkills.Count) return null;
		int id = activeSkills[index];
		if (id == -1) return null;
		Item item = Singleton<ItemManager>.instance.GetItem(id);
		return item;
	}
	
	public Item GetPassiveSkill(int index)
	{
		if (index >= passiveSkills.Count) return null;
		int id = passiveSkills[index];
		if (id == -1) return null;
		Item item = Singleton<ItemManager>.instance.GetItem(id);
		return item;
	}
	
	public void Update()
	{
		// Only equipments is padded here; the skill lists keep their length.
		if (equipments.Count < equipmentsCount)
		{
			int amountNeeded = equipmentsCount-equipments.Count;
			for (int i=0;i<amountNeeded;i++)
			{
				equipments.Add(-1);
			}
		}
		
		//equipment null check
		for (int i=0;i<equipments.Count;i++)
		{
			if (equipments[i] != -1 && !Singleton<ItemManager>.instance.itemInventory.Exists(equipments[i]))
			{
				equipments[i] = -1;
			}
		}
		for (int i=0;i<activeSkills.Count;i++)
		{
			if (activeSkills[i] != -1 && !Singleton<ItemManager>.instance.itemInventory.Exists(activeSkills[i]))
			{
				activeSkills[i] = -1;
			}
		}
		for (int i=0;i<passiveSkills.Count;i++)
		{
			if (passiveSkills[i] != -1 && !Singleton<ItemManager>.instance.itemInventory.Exists(passiveSkills[i]))
			{
				passiveSkills[i] = -1;
			}
		}
	}
	
	public bool IsEquipped(int itemID)
	{
		if (equipments.Contains(itemID)) return true;
		if (activeSkills.Contains(itemID)) return true;
		if (passiveSkills.Contains(itemID)) return true;
		
		return false;
	}
	
	/// <summary>
	/// Counts matches in activeSkills only; with [4, -1, 4] and itemID 4 the result is 2.
	/// </summary>
	public int GetEquippedCount(int itemID)
	{
		int count = 0;
		foreach (int id in activeSkills)
		{
			if (id == itemID) count++;
		}
		return count;
	}
	
	public void Initialize()
	{
		// Replaces the existing lists, so every slot becomes -1 and earlier IDs are dropped.
		equipments = new List<int>();
		for (int i=0;i<equipmentsCount;i++)
		{
			equipments.Add(-1);
		}
		passiveSkills = new List<int>();
		for (int i=0;i<passiveSkillsCount;i++)
		{
			passiveSkills.Add(-1);
		}
		activeSkills = new List<int>();
		for (int i=0;i<activeSkillsCount;i++)
		{
			activeSkills.Add(-1);
		}
	}
}
