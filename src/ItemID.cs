/// <summary>
/// IDs of the items the code refers to by name; each value is the item's id in the item table.
/// </summary>
public enum ItemID
{
	clear_battle = 5,
	meat = 20,
	lucky_clover = 310,
	left_earring = 311,
	heavy_metal_music_record = 312,
	advertising_poster = 313
}
