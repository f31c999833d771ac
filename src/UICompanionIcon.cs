using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Companion icons of a save slot: icon i shows the item icon of companion i, the others are
/// hidden.
/// </summary>
public class UICompanionIcon : MonoBehaviour {
	public List<tk2dSprite> icons;
	public void SetCompanions(List<int> companions) {
		for(int i = 0; i < icons.Count; i++) {
			Item item = companions != null && i < companions.Count ? Singleton<ItemManager>.instance.GetItem(companions[i]) : null;
			icons[i].gameObject.SetActive(item != null);
			if(item != null) {
				icons[i].SetSprite(Singleton<ItemManager>.instance.itemData.GetItemIconName(item));
			}
		}
	}
}
