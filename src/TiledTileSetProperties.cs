/*
 * Serializable class with no fields, used as the type of TiledTileSet.properties.
 */
using UnityEngine;

[System.Serializable]
public class TiledTileSetProperties
{
}
