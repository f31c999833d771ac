/*
 * Loads system settings from a JSON file under the data path and maps them onto Data with LitJson.
 */
using LitJson;

public class SystemData : DataScriptableObject
{
    public Data data;
    public string path = "Data/system.josn";
    public string json;

    /// <summary>
    /// Parses the stored json string, so Data can be rebuilt after json changes without reading the
    /// file again.
    /// </summary>
    public Data Create()
    {
        return JsonMapper.ToObject<Data>(this.json);
    }

    public override void Read()
    {
        json = CustomUtility.ReadText(UnityEngine.Application.dataPath + "/" + path, System.Text.Encoding.UTF8);
        data = Create();

        UnityEngine.Debug.Log("read system data " + path);
    }


    [System.Serializable]
    public class Data
    {
        public string language;
        public int saveCount;

        public bool fullscreen;

        public int sound = 100;
        public int music = 100;

        public string colorMode = "default";

        public bool[] achievements;
    }
}
