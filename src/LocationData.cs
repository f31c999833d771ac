using System.Collections.Generic;

/// <summary>
/// Each row names a map position. Read fills the list from a TSV file in the data folder;
/// GetLocationData returns the first row with the name, or null if none matches.
/// </summary>
public class LocationData : DataScriptableObject
{
    public string path;
    public List<Data> data;
    public string tsv;
    public bool readData = true;

    public Data GetLocationData(string name)
    {
        return data.Find(d => d.name == name);
    }

    public override void Read()
    {
        if (readData == false)
            return;
        
        tsv = CustomUtility.ReadText(UnityEngine.Application.dataPath + "/" + path, System.Text.Encoding.UTF8);
        data = new List<Data>(UniCSV.TSVToObjects<Data>(tsv, null));
        // Each row is converted exactly once per read. Calling Initialize again on the same row
        // would shift mapID and flip y a second time.
        data.ForEach(
            d =>
            {
                d.Initialize();
            }
        );
        UnityEngine.Debug.Log("read tsv location data " + data);
    }

    [System.Serializable]
    public class Data
    {
        public string name;
        public int mapID;
        public int x;
        public int y;
        public int direction;

        public Data(){}

        public Direction GetDirection()
        {
            return GameManager.GetDirection(direction);
        }

        public void Initialize()
        {
            // This turns the 1-based map number into an index into tiledData. It must run before
            // the height lookup below, and the tile maps must already be read.
            --mapID;

            // The Y coordinate of the map data begins at the upper left, so it converts to the Y coordinate in the lower left.
            // -1 converts from number to index.
            int height = Singleton<TileMapManager>.instance.tileMapData.tiledData[mapID].layers[0].height;
            // With a height of 20, row 0 becomes 19 and row 19 becomes 0.
            y = height - y - 1;
        }
    }
}
