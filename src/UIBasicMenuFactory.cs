using UnityEngine;

/// <summary>
/// Makes the entries of the UIBasicMenu on the same object from a prefab entry.
/// </summary>
public class UIBasicMenuFactory : MonoBehaviour {
	public UIMenuItem prefab;
	/// <summary>
	/// Names (and text keys) of the entries that CreateItems makes, in order.
	/// </summary>
	public string[] menuNames;
	/// <summary>
	/// Adds one entry, shown, at the end of the menu.
	/// </summary>
	public UIMenuItem CreateItem() {
		UIBasicMenu menu = GetComponent<UIBasicMenu>();
		UIMenuItem item = Instantiate(prefab);
		item.transform.parent = menu.transform;
		item.transform.localPosition = Vector3.zero;
		item.gameObject.SetActive(true);
		menu.items.Add(item);
		return item;
	}
	/// <summary>
	/// One entry per name, named after it and labelled with its text; a null name leaves the
	/// prefab's name and label.
	/// </summary>
	public void CreateItems() {
		foreach(string menuName in menuNames) {
			UIMenuItem item = CreateItem();
			if(menuName == null) { continue; }
			item.name = menuName;
			foreach(UIMenuItemSetText setText in item.GetComponentsInChildren<UIMenuItemSetText>(true)) {
				setText.SetText(menuName);
			}
		}
	}
}
