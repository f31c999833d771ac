// Stand-in for 2D Toolkit's tk2dTileMapData: a tile map's layer settings, tile size and origin,
// and the per-tile-id info.
using System;
using tk2dRuntime.TileMap;
using UnityEngine;

[Serializable]
public class tk2dTileMapData
{
	public LayerInfo[] Layers = new LayerInfo[0];
	public Vector3 tileSize = new Vector3(0.32f, 0.32f, 0f);
	public Vector3 tileOrigin;
	public TileInfo[] tileInfo = new TileInfo[0];

	// The info of tile ids 0 .. numTiles - 1, made or grown to that many (existing entries kept).
	public TileInfo[] GetOrCreateTileInfo(int numTiles)
	{
		if (tileInfo.Length != numTiles)
		{
			TileInfo[] infos = new TileInfo[numTiles];
			Array.Copy(tileInfo, infos, Math.Min(tileInfo.Length, numTiles));
			tileInfo = infos;
		}
		for (int i = 0; i < tileInfo.Length; i++)
		{
			if (tileInfo[i] == null)
			{
				tileInfo[i] = new TileInfo();
			}
		}
		return tileInfo;
	}
}
