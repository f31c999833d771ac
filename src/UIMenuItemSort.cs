using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out the entries of a menu. This base keeps the places the entries already have;
/// UIBasicMenuSort arranges them in a grid.
/// </summary>
public class UIMenuItemSort : MonoBehaviour {
	public virtual List<Vector3> GetPosition(List<UIMenuItem> list) {
		List<Vector3> positions = new List<Vector3>();
		foreach(UIMenuItem item in list) {
			positions.Add(item.transform.localPosition);
		}
		return positions;
	}
	public virtual List<UIMenuItem> Sort(List<UIMenuItem> list) {
		List<Vector3> positions = GetPosition(list);
		for(int i = 0; i < list.Count; i++) {
			list[i].transform.localPosition = positions[i];
		}
		return list;
	}
}
