using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Who fights whom: for each side's tag, the tag and layers of its foes, which homing objects
/// search for.
/// </summary>
public class VersusManager : Singleton<VersusManager>
{
	[Serializable]
	public class Data
	{
		public string tag;
		public string foeTag;
		public LayerMask foeLayer;
	}

	public List<Data> data = new List<Data>();

	/// <summary>
	/// Returns null for a tag with no entry.
	/// </summary>
	public Data GetFoeData(string tag)
	{
		return data.Find(d => d.tag == tag);
	}
}
