/*
 * Loads game-wide settings: default player data from JSON, plus tab-separated tables for character
 * names, item sounds, XP and timing values, state rates and music loop info. Read converts the
 * player's start position to the tile map's indexing, so the tile map data must already be loaded.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Text;

public class GameSystemData : DataScriptableObject
{
    public string path = "JSON/game.txt";
    public string characterNamesPath = "Data/names.tsv";
    public string itemSoundsPath = "Data/itemsounds.tsv";
    public string gameDataPath = "Data/game.tsv";
    public string stateRatePath = "Data/staterate.tsv";
    public string musicLoopPath = "Data/musicloop.tsv";
    public List<CharacterName> characterNames;
    public List<ItemSound> itemSounds;
    public Data data;
    public Game game;
    public List<CharacterStateRate> stateRate;
    public List<UniMusic.MusicInfo> musicInfo;
    [Serializable]
    public class ItemSound
    {
        public string itemName = string.Empty;
        public string get = string.Empty;
        public string remove = string.Empty;
    }
    [Serializable]
    public class CharacterName
    {
        public string[] key;
        public string name;
        public string faceSprite;
    }

    [Serializable]
    public class Data
    {
        public PlayerData defaultData;
    }

    [Serializable]
    public class Game
    {
        public float baseXP;
        public float extraXP;
        public float xpFactor;
        public float turnDelay;

        /// <summary>
        /// Returns 0 for level 1 and below; otherwise baseXP times (level - 1 + extraXP) raised to
        /// xpFactor, rounded to the nearest int. With baseXP 10, extraXP 0 and xpFactor 2, level 3
        /// gives 10 * 2^2 = 40.
        /// </summary>
        public int GetXP(int level)
        {
            if (level <= 1) { return 0; }
            float xp = baseXP * Mathf.Pow(level - 1 + extraXP, xpFactor);
            return Mathf.RoundToInt(xp);
        }
    }

    /// <summary>
    /// Row 0 of the state rate table is the player's and row 1 the enemy's, so the table needs at
    /// least two rows.
    /// </summary>
    public CharacterStateRate playerStateRate { get { return stateRate[0]; } }
    public CharacterStateRate enemyStateRate { get { return stateRate[1]; } }

    public override void Read()
    {
        data = JSONObjectReader.Read<Data>(path);
        var sv = data.defaultData.player;
        // The stored map id is lowered by one and then used as an index into tiledData. The row is
        // flipped against the map height: height 20 and y 3 give 20 - 3 - 1 = 16.
        sv.mapID = sv.mapID - 1;
        int mapID = sv.mapID;
        sv.y = Singleton<TileMapManager>.instance.tileMapData.tiledData[mapID].height -sv.y -1;
        sv.direction = sv.graphic.GetDirection();

        var nameTsv = CustomUtility.ReadText(Application.dataPath + "/" + characterNamesPath, Encoding.UTF8);
        characterNames = new List<CharacterName>(UniCSV.TSVToObjects<CharacterName>(nameTsv));

        var itemSoundsTsv = CustomUtility.ReadText(Application.dataPath + "/" + itemSoundsPath, Encoding.UTF8);
        itemSounds = new List<ItemSound>(UniCSV.TSVToObjects<ItemSound>(itemSoundsTsv));

        var gameTsv = CustomUtility.ReadText(Application.dataPath + "/" + gameDataPath, Encoding.UTF8);
        // Only the first row of the game table is used.
        game = UniCSV.TSVToObjects<Game>(gameTsv)[0];

        var stateRateTsv = CustomUtility.ReadText(Application.dataPath + "/" + stateRatePath, Encoding.UTF8);
        stateRate = UniCSV.TSVToObjects<CharacterStateRate>(stateRateTsv);

        var musicLoopTsv = CustomUtility.ReadText(Application.dataPath + "/" + musicLoopPath, Encoding.UTF8);
        musicInfo = UniCSV.TSVToObjects<UniMusic.MusicInfo>(musicLoopTsv);

        Debug.Log("read game system data " + path);
    }

    /// <summary>
    /// Finds the item's row by name and falls back to the first row when none matches. Type "get"
    /// or "remove" picks the column, and any other type yields the empty string.
    /// </summary>
    public string GetItemSound(Item item,string type)
    {
        if (itemSounds == null || itemSounds.Count == 0)
        {
            return string.Empty;
        }
        var s = itemSounds.Find(i => i.itemName == item.name);
        string record = string.Empty;
        if (s == null)
        {
            s = itemSounds[0];
        }

        if (type == "get")
        {
            record = s.get;
        }
        else if (type == "remove")
        {
            record = s.remove;
        }

        return record;
    }
}
