/*
 * Holds event variable state: one global Variables set, one Variables set per map, and a
 * dictionary of self-switch bit masks. Each event's self switches are packed into a single int and
 * read or changed bit by bit through BitInt. Lookups build their key from a map and event id.
 * Erase zeroes every value but keeps the keys.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class GameVariables
{
	public Variables global;
	public List<Variables> local;
	public Dictionary<string,int> selfSwitches;

	public GameVariables (int globalVariableCount, int localVariableCount, int localCount)
	{
		global = new Variables(globalVariableCount, "global");

		local = new List<Variables>();
		for (int i = 0; i < localCount; i++)
		{
			local.Add(new Variables(localVariableCount, "local " + i));
		}

		// Self variables
		SelfSwitchesSetting();
	}

	public static string GetKey(int mapID, int eventID)
	{
		// For example, map 3 and event 12 give "3_12".
		return string.Empty + mapID + "_" + eventID;
	}

	/// <summary>
	/// Rebuilds the dictionary from scratch, which drops all earlier values and starts each listed
	/// event at 0. A repeated globalID would make Add throw.
	/// </summary>
	public void SelfSwitchesSetting()
	{
		selfSwitches = new Dictionary<string, int>();

		List<EventData> usingSelfSwitchesEventList = Singleton<EventManager>.instance.eventDataObject.usingSelfSwitchesEventList;
		foreach (EventData evt in usingSelfSwitchesEventList)
		{
			string key = evt.globalID;
			selfSwitches.Add(key, 0);
		}
	}

	public bool ContainsSelfSwitches(int mapID, int eventID)
	{
		string key = GetKey(mapID, eventID);
		return selfSwitches.ContainsKey(key);
	}

	public bool[] GetSelfSwitches(int mapID, int eventID)
	{
		string key = GetKey(mapID, eventID);

		// The indexer throws if the key is absent, so check ContainsSelfSwitches first.
		return BitInt.GetArray(selfSwitches[key]);
	}

	public void SetSelfSwitch(bool value, int index, int mapID, int eventID)
	{
		string key = GetKey(mapID, eventID);
		selfSwitches[key]= BitInt.Set(selfSwitches[key], index, value);
	}

	public void SetSelfSwitches(bool value, int start, int end, int mapID, int eventID)
	{
		string key = GetKey(mapID, eventID);
		// The end index is inclusive, so start 0 and end 3 set four bits.
		for (int i = start; i <= end; i++)
		{
			selfSwitches[key] = BitInt.Set(selfSwitches[key], i, value);
		}
	}

	public void Erase()
	{
		List<string> keys = new List<string>(selfSwitches.Keys);
		foreach (string key in keys)
		{
			selfSwitches[key] = 0;
		}
		global.Erase();
		local.ForEach(l => l.Erase());
	}

}
