/*
 * Holds battle tables (waves, battles, champions, champion rank thresholds and battle fields)
 * loaded from tab-separated files under the application data folder, and answers lookups on them.
 * Read fills each list from its path and keeps the raw text in the matching Tsv field, so the
 * lookup methods need Read to have run first. GetRank maps a level to a rank through the threshold
 * rows, and GetChampion picks one champion name among the rows of a given rank by their weights.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Text;

public class BattleData : DataScriptableObject
{
    public string wavesPath;
    public string dataPath;
    public string championPath;
    public string championRankPath;
    public string battleFieldPath;
    public List<Wave> waves;
    public List<Data> data;
    public List<ChampionData> champion;
    public List<ChampionRank> championRank;
    public List<BattleField> battleField;
    /// <summary>
    /// When false, Read returns at once and the lists keep whatever they already hold.
    /// </summary>
    public bool readData = true;

    public string wavesTsv;
    public string dataTsv;
    public string championTsv;
    public string championRankTsv;
    public string battleFieldTsv;

    /// <summary>
    /// Returns the first wave whose id matches, or null when none does; GetData works the same way
    /// on the battle rows.
    /// </summary>
    public Wave GetWave(int id)
    {
        return waves.Find(d => d.id == id);
    }

    public Data GetData(int id)
    {
        return data.Find(d => d.id == id);
    }

    /// <summary>
    /// Keeps the rank of the last row, in list order, whose level is at or below the given level.
    /// With rows (rank 1, level 10), (rank 2, level 20), (rank 3, level 30), level 25 gives 2, and
    /// level 5 gives 0 from the early exit. Only the first row is checked for that exit, so rows in
    /// ascending level order are expected and the list needs at least one row.
    /// </summary>
    public int GetRank(int level)
    {
        int result = 0;

        if (level < championRank[0].level)
        {
            return 0;
        }

        foreach (var r in championRank)
        {
            if (level >= r.level)
            {
                result = r.rank;
            }
        }

        return result;
    }

    public string GetChampion(int rank)
    {
        // Both lists are filled in the same loop, so index i of the weights belongs to index i of
        // the champions, and the index chosen from the weights can be used directly on the
        // champion list.
        List<ChampionData> chlist = new List<ChampionData>();
        List<float> ww = new List<float>();
        foreach (var c in champion)
        {
            
            if (rank == c.rank)
            {
                chlist.Add(c);
                ww.Add(c.weight);
            }
        }
        if (chlist.Count == 0)
        {
            return string.Empty;
        }
        int result = CustomUtility.Choose(ww.ToArray());
        return chlist[result].name;
    }

    [Serializable]
    public class Wave
    {
        public string name;
        public int id;
        public string[] member;
        public int[] number;
        public int[] restriction;
        public int level;
        public string music;
        public string[] champion;
        public string[] eventType;
    }

    [Serializable]
    public class Data
    {
        public string name;
        public int id;
        public int[] waves;
        public int level;
        public string field;
        public string music;
        public string[] champion;
        public string[] eventType;
    }

    [Serializable]
    public class BattleField
    {
        public string field;
        public string name;
        public int tileID;
        public int mapID;
    }

    [Serializable]
    public class ChampionData
    {
        public string name;
        public int rank;
        public float weight;
    }

    [Serializable]
    public class ChampionRank
    {
        public int rank;
        public int level;
    }

    /// <summary>
    /// Each table follows the same steps: read the file as UTF-8 from the data folder plus its
    /// relative path, parse the rows with UniCSV, and replace the list with a new one.
    /// </summary>
    public override void Read()
    {
        if (!readData) { return; }
        wavesTsv = CustomUtility.ReadText(Application.dataPath + "/" + wavesPath, Encoding.UTF8);
        waves = new List<Wave>(UniCSV.TSVToObjects<Wave>(wavesTsv));
        Debug.Log("read tsv wave data " + wavesPath);

        dataTsv = CustomUtility.ReadText(Application.dataPath + "/" + dataPath, Encoding.UTF8);
        data = new List<Data>(UniCSV.TSVToObjects<Data>(dataTsv));
        Debug.Log("read tsv battle data " + dataPath);

        championTsv = CustomUtility.ReadText(Application.dataPath + "/" + championPath, Encoding.UTF8);
        champion = new List<ChampionData>(UniCSV.TSVToObjects<ChampionData>(championTsv));
        Debug.Log("read tsv champion data " + championPath);

        championRankTsv = CustomUtility.ReadText(Application.dataPath + "/" + championRankPath, Encoding.UTF8);
        championRank = new List<ChampionRank>(UniCSV.TSVToObjects<ChampionRank>(championRankTsv));
        Debug.Log("read tsv champion rank data " + championRankPath);

        battleFieldTsv = CustomUtility.ReadText(Application.dataPath + "/" + battleFieldPath, Encoding.UTF8);
        battleField = new List<BattleField>(UniCSV.TSVToObjects<BattleField>(battleFieldTsv));
        Debug.Log("read tsv battle field data " + battleFieldPath);
    }

}
