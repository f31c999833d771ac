/*
 * Snapshots the player's scene state: character data, equipped item, shown pictures and screen
 * tint. GetData pulls these values from live singletons into the fields, and SetData pushes them
 * back.
 */
using UnityEngine;

[System.Serializable]
public class PlayerData
{
	public string name;
	public CharacterData player;
	public ShowPicture.PictureState[] pictures;
	public int[] screenColor;
	public BGM music;
	public BGM ambient;

	public bool musicLock;

	public int equippedItemID = -1;
	public int maxItem = 15;

	public void SetData()
	{
		player.SetData();
		Singleton<ItemEquipment>.instance.SetEquipment(equippedItemID);
		Singleton<ShowPicture>.instance.pictures = pictures;
		Singleton<ShowPicture>.instance.Refresh();
		// Expects four entries in r, g, b, a order, as GetData writes them.
		Singleton<ScreenEffectManager>.instance.screenColor.SetColor(new Color32((byte)screenColor[0], (byte)screenColor[1], (byte)screenColor[2], (byte)screenColor[3]));
	}

	public void GetData()
	{
		player.GetData();
		Item equipmentItem = Singleton<ItemEquipment>.instance.equipmentItem;
		if (equipmentItem != null)
		{
			equippedItemID = Singleton<ItemEquipment>.instance.equipmentItem.id;
		}
		else
		{
			// -1 means no item is equipped and matches the field's default.
			equippedItemID = -1;
		}

		// Assigns the array reference, so later changes to the shown pictures also show up here.
		pictures = Singleton<ShowPicture>.instance.pictures;
		Color32 color = Singleton<ScreenEffectManager>.instance.screenColor.color;
		screenColor = new int[]{ color.r, color.g, color.b, color.a };
	}
}
