// Stand-in for 2D Toolkit's tk2dTileMap: width x height tiles in as many layers as data.Layers
// has, each holding tile ids. Nothing is drawn; Build brings the layers to the map's size and
// layer count (tiles inside the new size are kept).
using tk2dRuntime.TileMap;
using UnityEngine;

public class tk2dTileMap : MonoBehaviour
{
	public int width = 128;
	public int height = 128;
	public tk2dTileMapData data;

	[SerializeField] Layer[] layers = new Layer[0];

	public Layer[] Layers
	{
		get
		{
			Build();
			return layers;
		}
	}

	public void SetTile(int x, int y, int layer, int tile)
	{
		Layers[layer].SetTile(x, y, tile);
	}

	public int GetTile(int x, int y, int layer)
	{
		return Layers[layer].GetTile(x, y);
	}

	// The world position of the tile's corner.
	public Vector3 GetTilePosition(int x, int y)
	{
		Vector3 local = data.tileOrigin + new Vector3(x * data.tileSize.x, y * data.tileSize.y, 0f);
		return transform.TransformPoint(local);
	}

	public void Build()
	{
		int count = data.Layers.Length;
		bool sized = layers.Length == count;
		for (int l = 0; sized && l < count; l++)
		{
			sized = layers[l] != null && layers[l].width == width && layers[l].height == height;
		}
		if (sized)
		{
			return;
		}
		Layer[] built = new Layer[count];
		for (int l = 0; l < count; l++)
		{
			built[l] = new Layer(width, height);
			Layer old = l < layers.Length ? layers[l] : null;
			if (old == null)
			{
				continue;
			}
			for (int x = 0; x < Mathf.Min(width, old.width); x++)
			{
				for (int y = 0; y < Mathf.Min(height, old.height); y++)
				{
					built[l].SetTile(x, y, old.GetTile(x, y));
				}
			}
		}
		layers = built;
	}
}
