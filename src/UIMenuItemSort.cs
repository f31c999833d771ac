using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Lays out the entries of a menu; UIBasicMenuSort arranges them in a grid.
/// </summary>
public abstract class UIMenuItemSort : MonoBehaviour {
	public abstract List<Vector3> GetPosition(List<UIMenuItem> list);
	public abstract List<UIMenuItem> Sort(List<UIMenuItem> list);
}
