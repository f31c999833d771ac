// Stand-in for 2D Toolkit's tk2dRuntime.TileMap.TileInfo: the values the game keeps per tile id.
using System;

namespace tk2dRuntime.TileMap
{
	[Serializable]
	public class TileInfo
	{
		public int intVal;
		public float floatVal;
		public string stringVal = "";
	}
}
