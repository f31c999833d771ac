/*
 * Singleton that holds all map data and rebuilds the one shared tk2d tile map from it.
 * CreateTileMap records which TiledData entry is current, optionally wipes every tile, and passes
 * that entry to tk2dTiledMap for building; currentTiledData and isFieldMap read the recorded index
 * afterwards. Other helpers copy per-tile info into the tile map and pick encounter tables by
 * level.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

public class TileMapManager : Singleton<TileMapManager>
{
    public tk2dTileMap tileMap;
    public tk2dTiledMap tiledMap;

    public TileMapData tileMapData;

    public int currentTileMapIndex;

    public int numberTiles;
    public tk2dRuntime.TileMap.TileInfo[] tileInfo;
    public string spriteSheetName;
    public bool autoClearTile;

    public int topPriorityLayer = -1;

    public tk2dTileMap currentTileMap
    {
        get { return tileMap; }
    }

    public TiledData currentTiledData
    {
        get { return tileMapData.tiledData[currentTileMapIndex]; }
    }

    public static bool isFieldMap
    {
        get
        {
            // Index 0 of tileMapData.tiledData is the field map; any other index is not.
            return instance.currentTileMapIndex == 0;
        }
    }

    public static List<TiledMapProperties> GetEncounterList(int level)
    {
        // Only maps with a non-empty encounter list take part; if none qualify, Linq's Min on the
        // empty list throws.
        List<TiledData> encountables = instance.tileMapData.tiledData.Where(l => l.properties.encounter_list.Length != 0).ToList();

        //エンカウント可能リストの中から、プレイヤーのレベルに一番近いマップを求める
        var cloest_level = encountables.Min(m => Mathf.Abs(m.properties.level - level));

        //そのマップのエンカウントリストを得る
        var encount_list = encountables.FindAll(f => Mathf.Abs(f.properties.level - level) == cloest_level)
            .Select(s => s.properties).ToList();

        // Example: candidate levels 3, 7 and 10 with level 5 give distances 2, 2 and 5; the
        // minimum is 2, so the properties of both the level 3 and level 7 maps are returned.
        return encount_list;
    }

    void Awake()
    {
    }

    void Start()
    {
    }

    void Update()
    {
    }

    public TiledData GetTiledData(int value)
    {
        if (value <= -1 || value >= tileMapData.tiledData.Length)
        {
            Debug.LogError("tile map data list out lange " + value);
        }
        return tileMapData.tiledData[value];
    }

    public void SetTileInfo(int start, int end, int value, int numberTiles)
    {
        tk2dRuntime.TileMap.TileInfo[] infos = tileMap.data.GetOrCreateTileInfo(numberTiles);
        // The range is inclusive: start 2 and end 4 set entries 2, 3 and 4 to value.
        for (int i = start; i <= end; i++)
        {
            infos[i].intVal = value;
        }
    }

    public void SetTileInfo()
    {
        SetTileInfo(tileInfo, numberTiles);
    }

    public void SetTileInfo(tk2dRuntime.TileMap.TileInfo[] tileInfo, int numberTiles)
    {
        tk2dRuntime.TileMap.TileInfo[] infos = tileMap.data.GetOrCreateTileInfo(numberTiles);
        // Copies by index over the full length of the tile map's info array, so the source array
        // needs at least that many entries.
        for (int i = 0; i < infos.Length; i++)
        {
            infos[i].intVal = tileInfo[i].intVal;
            infos[i].floatVal = tileInfo[i].floatVal;
            infos[i].stringVal = tileInfo[i].stringVal;
        }
    }

    public void ReadTileMapData()
    {
        tileMapData.Read(tileMap);
    }

    public void ClearTileMap()
    {
        // Clears each cell of every layer across the current width and height.
        foreach (tk2dRuntime.TileMap.Layer layer in tileMap.Layers)
        {
            for (int x = 0; x < tileMap.width; x++)
            {
                for (int y = 0; y < tileMap.height; y++)
                {
                    layer.ClearTile(x, y);
                }
            }
        }
    }

    public void CreateTileMap(int index)
    {
        // The index is set before building so currentTiledData and isFieldMap already describe the
        // new map.
        currentTileMapIndex = index;
        if (autoClearTile)
        {
            ClearTileMap();
        }
        tiledMap.CreateTileMap(tileMapData.tiledData[index]);
    }
}
