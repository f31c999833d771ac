/*
 * Serializable data classes for a loaded map: TiledData holds the map size, its layers and
 * tilesets, and per-map properties, while each TiledLayer carries a flat array of tile ids. The
 * BGM class alongside stores a track name with pitch and volume as integer percentages.
 */
using UnityEngine;

[System.Serializable]
public class TiledLayer
{
    public string name;
    public int x;
    public int y;
    public int width;
    public int height;
    public string type;
    public double opacity;
    public bool visible;
    /// <summary>
    /// Tiles stored row by row at index y * width + x; tk2dTiledMap reads the rows in reverse order
    /// when placing them.
    /// </summary>
    public int[] data;

    public TiledLayerProperties properties;
}

[System.Serializable]
public class TiledTileSet
{
    public string name;
    public int firstgid;
    public int tilewidth;
    public int tileheight;
    public string image;
    public int imageheight;
    public int imagewidth;
    public int margin;
    public int spacing;

    public TiledTileSetProperties properties;
}

[System.Serializable]
public class TiledData
{
    public int width;
    public int height;
    public int tilewidth;
    public int tileheight;
    public string orientation;

    public TiledLayer[] layers;
    public TiledTileSet[] tilesets;
    public int version;

    //タイル単位のプロパティ
    public TiledMapProperties properties;
}

[System.Serializable]
public class TiledLayerProperties
{
}

[System.Serializable]
public class BGM
{
    public string name;
    public int pitch;
    public int volume;

    public BGM() { }

    public BGM(string name, int picth, int volume)
    {
        this.name = name;
        this.pitch = picth;
        this.volume = volume;
    }

    /// <summary>
    /// Copies each field of other into this instance, leaving other unchanged.
    /// </summary>
    public void Set(BGM other)
    {
        name = other.name;
        pitch = other.pitch;
        volume = other.volume;
    }

    /// <summary>
    /// Converts the stored percentage to a multiplier, so a pitch of 150 gives 1.5f; GetVolume does
    /// the same, turning 80 into 0.8f.
    /// </summary>
    public float GetPitch()
    {
        return pitch / 100.0f;
    }
    public float GetVolume()
    {
        return volume / 100.0f;
    }
}
