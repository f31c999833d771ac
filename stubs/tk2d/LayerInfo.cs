// Stand-in for 2D Toolkit's tk2dRuntime.TileMap.LayerInfo: the settings of one tile map layer
// (its name).
using System;

namespace tk2dRuntime.TileMap
{
	[Serializable]
	public class LayerInfo
	{
		public string name = "";
	}
}
