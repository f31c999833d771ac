using UnityEngine;

public class TileMapData : DataScriptableObject
{
    public string listPath = "JSON/Maps/maplist.txt";
    public string[] paths;
    public TiledData[] tiledData;
    public tk2dTileMap tileMap;
    public bool readData = true;
    public bool readLog = true;

    public TileMapData()
    {
    }

    public override void Read()
    {
        // Uses the tileMap field, which must be assigned before Read is called.
        Read(tileMap);
    }

    // Load all
    public void Read(tk2dTileMap tileMap) 
    {
        if (readData == false)
            return;

        // Read all Map json files
        paths = JSONObjectReader.Read<string[]>(listPath);
        // One entry per listed path, in list order. The index passed to Read(tileMap, index)
        // refers to this same order.
        tiledData = new TiledData[paths.Length];
        for (int i = 0; i < paths.Length; i++)
        {
            this.tiledData[i] = JSONObjectReader.Read<TiledData>(paths[i]);

            // properties initialize
            tiledData[i].properties.Initialize();

            // map set
            int l = 0;
            foreach (TiledLayer layer in tiledData[i].layers)
            {
                // Tiled layers beyond the tk2d map's layer count are dropped. The mismatch is
                // logged once and the rest of the map is skipped.
                if (l >= tileMap.data.Layers.Length)
                {
                    Debug.Log(l + " " + layer.name + " " + tileMap.data.Layers.Length);
                    break;
                }

                // set layer name
                tileMap.data.Layers[l].name = layer.name;

                for (int x = 0; x < layer.width; x++)
                {
                    for (int y = 0; y < layer.height; y++)
                    {
                        // Json Tiled map data is from upper left to lower right.
                        // The tk2d is from the lower left to the upper right.
                        // Therefore, the lower left is the upper left ordinal number.
                        int id = layer.height - y - 1;
                        // Every cell is visited exactly once. The row flip only changes the
                        // visiting order, so the net effect is the whole array minus one: 5
                        // becomes 4, and 0 becomes -1.
                        layer.data[id * layer.width + x]--;
                    }
                }
                l++;
            }

            if (readLog)
                Debug.Log("read tile map data " + paths[i]);
        }
    }

    // Load one
    public void Read(tk2dTileMap tileMap, int index)
    {
        if (readData == false)
            return;

        // Read the map list
        paths = JSONObjectReader.Read<string[]>(listPath);

        // load one
        TiledData tiledData = JSONObjectReader.Read<TiledData>(paths[index]);

        // map set
        int l = 0;
        // The map list is read again on every call, and index must lie within it. The result stays
        // local: the tiledData field is not updated and properties.Initialize is not called.
        foreach (TiledLayer layer in tiledData.layers)
        {
            if (l >= tileMap.data.Layers.Length)
            {
                Debug.Log(l + " " + layer.name + " " + tileMap.data.Layers.Length);
                break;
            }

            // set layer name
            tileMap.data.Layers[l].name = layer.name;

            for (int x = 0; x < layer.width; x++)
            {
                for (int y = 0; y < layer.height; y++)
                {
                    // Json Tiled map data is from upper left to lower right.
                    // The tk2d is from the lower left to the upper right.
                    // Therefore, the lower left is the upper left ordinal number.
                    int id = layer.height - y - 1;
                    // Like the loop above, this subtracts one from every cell.
                    layer.data[id * layer.width + x]--;
                }
            }
            l++;
        }

        Debug.Log("read tile map data " + index);
    }


}
