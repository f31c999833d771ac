/*
 * Copies a TiledData into the tk2d tile map: sets its size, names each tk2d layer after the source
 * layer with the same index, writes every tile, then builds once. tileMap.data.Layers must hold at
 * least as many layers as the source.
 */
using UnityEngine;

public class tk2dTiledMap : MonoBehaviour
{
    public tk2dTileMap tileMap;
    public TiledData tiledData;

    public void CreateTileMap(TiledData tiledData)
    {
        this.tiledData = tiledData;
        Create();
    }

    private void Create()
    {
        tileMap.width = tiledData.width;
        tileMap.height = tiledData.height;

        int layerIndex = 0;
        foreach (TiledLayer layer in tiledData.layers)
        {
            tileMap.data.Layers[layerIndex].name = layer.name;

            //字が逆なので罫線までの高さで調整

            for (int x = 0; x < layer.width; x++)
            {
                for (int y = 0; y < layer.height; y++)
                {
                    // Source rows run the opposite way: with height 10, y = 0 reads source row 9
                    // and y = 9 reads row 0.
                    int tileY = layer.height - y - 1;
                    tileMap.SetTile(x, y, layerIndex, layer.data[tileY * layer.width + x]);
                }
            }

            layerIndex++;
        }

        tileMap.Build();
    }

	// Use this for initialization
	void Start ()
    {
	
	}
	
	// Update is called once per frame
	void Update ()
    {
	
	}
}
