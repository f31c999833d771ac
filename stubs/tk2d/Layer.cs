// Stand-in for 2D Toolkit's tk2dRuntime.TileMap.Layer: one layer's tile ids, width x height,
// -1 for an empty tile.
using System;

namespace tk2dRuntime.TileMap
{
	[Serializable]
	public class Layer
	{
		public int width;
		public int height;
		public int[] tiles = new int[0];

		// For Unity's serializer, which copies the layer.
		Layer()
		{
		}

		public Layer(int width, int height)
		{
			this.width = width;
			this.height = height;
			tiles = new int[width * height];
			for (int i = 0; i < tiles.Length; i++)
			{
				tiles[i] = -1;
			}
		}

		public int GetTile(int x, int y)
		{
			return tiles[y * width + x];
		}

		public void SetTile(int x, int y, int tile)
		{
			tiles[y * width + x] = tile;
		}

		public void ClearTile(int x, int y)
		{
			SetTile(x, y, -1);
		}
	}
}
