using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The equipment of a save slot: sprite i shows the icon of the item in slot i; empty slots (-1)
/// are hidden.
/// </summary>
public class UIPlayerEquipmentView : MonoBehaviour {
	public List<tk2dSprite> sprites;
	public void SetSprite(int[] equipments) {
		for(int i = 0; i < sprites.Count; i++) {
			Item item = i < equipments.Length && equipments[i] != -1 ? Singleton<ItemManager>.instance.GetItem(equipments[i]) : null;
			sprites[i].gameObject.SetActive(item != null);
			if(item != null) {
				sprites[i].SetSprite(Singleton<ItemManager>.instance.itemData.GetItemIconName(item));
			}
		}
	}
	public void SetNone() {
		sprites.ForEach(s => s.gameObject.SetActive(false));
	}
}
