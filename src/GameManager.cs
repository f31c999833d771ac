/*
 * Central singleton that loads and saves settings, starts and ends play, changes maps, and routes
 * sound, items and saves for the rest of the game. Awake loads the stored settings and text
 * language, and Start applies volumes and sets up game data for the map count. A faded map change
 * is split across delayed Invoke calls: fade out, swap the map, run a one-shot callback,
 * optionally autosave, then give control back after the fade in. Loading a save reuses this fade
 * path, with LoadData as the callback that restores music. Most static members forward to the
 * single instance, so they need the scene object to exist.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;
using LitJson;
using DarkTonic.MasterAudio;

public class GameManager : Singleton<GameManager>
{
    [SerializeField]
    private Transform _root;
    [SerializeField]
    private TestObjects _testObjects;

    /// <summary>
    /// Reads the raw game data during ReadData, before the text data and game data are initialized.
    /// </summary>
    public DataReader dataReader;
    /// <summary>
    /// Settings kept apart from save slots (language, color mode, fullscreen, volumes, achievement
    /// flags). They are written by SystemDataSave and replaced entirely by SystemDataLoad.
    /// </summary>
    public SystemData.Data systemData;
    /// <summary>
    /// Template used by SystemDataLoad to create settings when nothing has been stored yet.
    /// </summary>
    public SystemData defaultSystemData;
    [SerializeField]
    private GameSystemData _gameSystemData;
    /// <summary>
    /// Identifier of the current playthrough. InitializeGame replaces it with a new GUID string,
    /// and SetGameID can set it from outside.
    /// </summary>
    [SerializeField]
    private string _gameID = string.Empty;

    public TextData textData;
    public GameData gameData;

    public PlayerChacterController player;
    public TileMapCompanions companions;

    [SerializeField]
    private bool _isCharacterVisible;

    public int mapCount;
    public bool startReadData;

    public enum Difficulty { VeryEasy, Easy, Normal, Hard, VeryHard };

    [SerializeField]
    private Difficulty _difficulty = Difficulty.Normal;

    [SerializeField]
    private bool _developerMode;

    /// <summary>
    /// Reused buffer that holds the target map, position and facing between ChangeMapWithFade and
    /// the delayed ChangeMapWithFadeEnd. It is created in Awake, so no faded change can run before
    /// Awake.
    /// </summary>
    CharacterData changeMap;
    /// <summary>
    /// One-shot action run after a faded map change and then cleared. LoadGame sets it to LoadData.
    /// </summary>
    private Action changeMapCallback;

    /// <summary>
    /// True from the start of a faded map change until the new map is built and the autosave step
    /// has run.
    /// </summary>
    public bool isChangingMap;

    [SerializeField]
    private string _gameVersion;
    [SerializeField]
    private GameCamera _gameCamera;
    [SerializeField]
    public GameColorMode gameColorMode;
    [SerializeField]
    private string titleMusic;
    [SerializeField]
    private string pauseSound;
    [SerializeField]
    private GameObject pauseSprite;
    [SerializeField]
    private bool _isPause;
    [SerializeField]
    private PlayTimer _playTimer;

    /// <summary>
    /// Set to false by LoadGame so that the map change done by a load does not autosave.
    /// ChangeMapWithFadeEnd sets it back to true.
    /// </summary>
    public bool autoSave = true;
    public bool screenFilter = true;

    /// <summary>
    /// Map IDs on which a faded map change does not autosave.
    /// </summary>
    public List<int> ignoreAutoSaveMapID;

    [SerializeField]
    private Achievements _achievements;

    [SerializeField]
    private bool enableVirtualPad;

    /// <summary>
    /// Positions handed to EventManager once after the next faded map change, then cleared.
    /// </summary>
    private List<EventPosition> _eventObjectsPosition = null;

    /// <summary>
    /// Raised after each faded map change with the new map's data. ChangeMap alone does not raise
    /// it.
    /// </summary>
    public event Action<TiledData> OnChangeMap;

    public static string gameID
    {
        get
        {
            return instance._gameID;
        }
        private set
        {
            instance._gameID = value;
        }
    }

    public static Transform root
    {
        get
        {
            return instance._root;
        }
    }
    public static TestObjects testObjects
    {
        get
        {
            return instance._testObjects;
        }
    }
    public static GameSystemData gameSystemData
    {
        get
        {
            return instance._gameSystemData;
        }
    }

    /// <summary>
    /// The setter also updates the player sprite, so the player and its controller must be assigned
    /// before this is set.
    /// </summary>
    public static bool isCharacterVisible
    {
        get
        {
            return instance._isCharacterVisible;
        }
        set
        {
            instance._isCharacterVisible = value;
            instance.player.controller.sprite.isVisible = isCharacterVisible;
        }
    }

    public static bool developerMode
    {
        get;
        private set;
    }

    public static string gameVersion
    {
        get
        {
            return instance._gameVersion;
        }
    }

    /// <summary>
    /// Fixed version string for save data, separate from the game version.
    /// </summary>
    public static string saveVersion
    {
        get
        {
            return "1.0";
        }
    }

    /// <summary>
    /// Builds the file name from the save number that game data holds for "save". For example, 3
    /// gives "3.save".
    /// </summary>
    public static string saveFileName
    {
        get
        {
            int i = 0;
            i = instance.gameData.GetSaveNumber("save");
            return string.Empty + i + ".save";
        }
    }

    public GameCamera gameCamera
    {
        get
        {
            return _gameCamera;
        }
    }

    /// <summary>
    /// Pausing stops scaled time. Unity's Invoke timers run on scaled time, so delayed map changes,
    /// title transitions and music replays wait until the game is unpaused. The pause sound plays
    /// on every set, even when the value does not change.
    /// </summary>
    public static bool isPause
    {
        get
        {
            return instance._isPause;
        }
        set
        {
            instance.PlaySound(instance.pauseSound);
            instance._isPause = value;
            if (value)
            {
                Time.timeScale = 0;
                instance.pauseSprite.SetActive(true);
            }
            else
            {
                Time.timeScale = 1.0f;
                instance.pauseSprite.SetActive(false);
            }
        }
    }

    public static PlayTimer playerTimer
    {
        get
        {
            return instance._playTimer;
        }
    }

    public static string language
    {
        get
        {
            return instance.systemData.language;
        }
    }
    
    /// <summary>
    /// Text key for the current map, which is one more than its zero-based index. For example,
    /// index 0 gives "MAP1".
    /// </summary>
    public static string locationKey
    {
        get
        {
            int m = TileMapManager.instance.currentTileMapIndex;
            return "MAP" + (m + 1).ToString();
        }
    }

    public static string locationName
    {
        get
        {
            return instance.GetText(locationKey);
        }
    }
    public static bool containsLocationKey
    {
        get
        {
            return instance.textData.ContainsKey(locationKey);
        }
    }

    public static Difficulty difficulty
    {
        get
        {
            return instance._difficulty;
        }
        set
        {
            instance._difficulty = value;
        }
    }

    /// <summary>
    /// Reads entry 2 of the global switches in game data.
    /// </summary>
    public static bool isFuture
    {
        get
        {
            return instance.gameData.globalVariables.switches[2];
        }
    }

    public static Achievements achievements
    {
        get
        {
            return instance._achievements;
        }
    }

    /// <summary>
    /// True when the map ID is in ignoreAutoSaveMapID. It is checked after faded map changes.
    /// </summary>
    public bool isInoreAutoSaveMapID(int mapID)
    {
        return ignoreAutoSaveMapID.Exists(m => m == mapID);
    }
    
    /// <summary>
    /// Changes the text language, records it in the settings and saves the settings at once.
    /// </summary>
    private void _SetLanguage(string language)
    {
        instance.textData.SetLanguage(language);
        systemData.language = language;
        SystemDataSave();
    }
    
    public static void SetLanguage(string language)
    {
        instance._SetLanguage(language);
    }

    /// <summary>
    /// Applies the color mode and records the name that the color mode reports, whether an index or
    /// a name was given. Unlike the language, it is not saved here.
    /// </summary>
    private void _SetColorMode(int colorMode)
    {
        gameColorMode.SetColorMode(colorMode);
        systemData.colorMode = gameColorMode.currentColorMode.name;
        
    }
    public static void SetColorMode(int colorMode)
    {
        instance._SetColorMode(colorMode);
    }

    private void _SetColorMode(string colorMode)
    {
        gameColorMode.SetColorMode(colorMode);
        systemData.colorMode = gameColorMode.currentColorMode.name;
        
    }
    public static void SetColorMode(string colorMode)
    {
        instance._SetColorMode(colorMode);
    }
    
    public static void SetDisplayMode(int displayMode)
    {
        instance._SetDisplayMode(displayMode);
    }

    public static bool GetDisplayMode()
    {
        return instance._GetDisplayMode();
    }

    /// <summary>
    /// Only 1 means fullscreen. Any other value means windowed. The setting is stored before it is
    /// applied to the screen.
    /// </summary>
    private void _SetDisplayMode(int displayMode)
    {
        if(displayMode == 1)
        {
            systemData.fullscreen = true;
        }
        else
        {
            systemData.fullscreen = false;
        }
        Screen.fullScreen = systemData.fullscreen;
    }

    private void _SetDisplayMode(bool displayMode)
    {
        systemData.fullscreen = displayMode;
        Screen.fullScreen = systemData.fullscreen;
    }
    

    /// <summary>
    /// Copies the screen's current fullscreen state into the settings before returning it, so the
    /// stored value matches what is shown.
    /// </summary>
    private bool _GetDisplayMode()
    {
        _SetDisplayMode(Screen.fullScreen);
        return Screen.fullScreen;
    }

    public string GetItemName(Item item)
    {
        return textData.GetText(item.name);
    }
    public string GetText(string key)
    {
        return TextBuilder.GetText(key);
    }
    
    /// <summary>
    /// Disables events at once, then moves to the title 0.5 s later. Calling it again while a move
    /// is pending cancels that move and restarts the 0.5 s wait, so only one title transition runs.
    /// </summary>
    public static void InvokeGotoTitle()
    {
        EventManager.instance.isEnableEvents = false;
        if (isInvokeGotoTitle)
        {
            instance.CancelInvoke("_GotoTitle");
        }
        instance.Invoke("_GotoTitle", 0.5f);
    }

    public static bool isInvokeGotoTitle
    {
        get
        {
            return instance.IsInvoking("_GotoTitle");
        }
    }

    public static void GotoTitle()
    {
        instance._GotoTitle();
    }

    /// <summary>
    /// Stops the running event and disables the player and companions. It fades out, with
    /// GotoTitleFadeOut running when the fade ends, and starts the title music at full volume and
    /// normal pitch. The virtual pad hides over twice the fade time.
    /// </summary>
    private void _GotoTitle()
    {
        EventManager.instance.eventInterpreter.Quit();
        isCharacterVisible = true;
        player.isEnabled = false;
        companions.isEnabled = false;
        ScreenEffectManager.instance.fade.FadeOut(GotoTitleFadeOut);
        UniMusic.volume = 1; UniMusic.pitch = 1;
        UniMusic.Play(titleMusic);
        if (enableVirtualPad)
        {
            VirtualPad.instance.Hide(ScreenEffectManager.instance.fadeTime * 2);
        }
    }

    /// <summary>
    /// Runs once the screen is black. It makes the event fade almost instant and fades it in, hides
    /// pictures, clears the screen tint, ends the game and opens the title menu.
    /// </summary>
    private void GotoTitleFadeOut()
    {
        ScreenEffectManager.instance.eventFade.fadeTime = 0.01f;
        ScreenEffectManager.instance.eventFade.FadeIn();
        ShowPicture.instance.AllHide();
        ScreenEffectManager.instance.screenColor.SetColor(new Color(0, 0, 0, 0));
        EndGame();
        UIManager.instance.OpenMenu("UITitleMenu");
        UIManager.instance.SetActiveMenu("UITitleMenu", true);

        if (enableVirtualPad)
        {
            VirtualPad.instance.Visible();
        }

    }

    /// <summary>
    /// Enables events and activates the player object. EndGame reverses both and also stops the
    /// running event.
    /// </summary>
    public void StartGame()
    {
        EventManager.instance.isEnableEvents = true;
        player.controller.gameObject.SetActive(true);
    }

    public void EndGame()
    {
        EventManager.instance.isEnableEvents = false;
        EventManager.instance.eventInterpreter.Quit();
        player.controller.gameObject.SetActive(false);
    }

    /// <summary>
    /// The direction string must match a Direction member name, or Enum.Parse throws.
    /// </summary>
    public void ChangeMapWithFade(int mapID, int x, int y, string direction)
    {
        ChangeMapWithFade(mapID, x, y, (Direction)Enum.Parse(typeof(Direction), direction));
    }

    /// <summary>
    /// While a delayed map change is pending, later calls are ignored, so the first target wins.
    /// The target is stored in changeMap, and the swap happens 0.1 s after the fade-out time. For
    /// example, with a 0.5 s fade the map changes at 0.6 s, when the screen is black.
    /// </summary>
    public void ChangeMapWithFade(int mapID, int x, int y, Direction direction)
    {
        // まだマップ変更中なら何もしない
        if(IsInvoking("ChangeMapWithFadeEnd"))
        {
            return;
        }

        isChangingMap = true;

        player.isEnabled = false;
        ScreenEffectManager.instance.fade.FadeOut();

        changeMap.x = x;
        changeMap.y = y;
        changeMap.mapID = mapID;
        changeMap.direction = direction;

        float waitTime = ScreenEffectManager.instance.fade.fadeTime;
        Invoke("ChangeMapWithFadeEnd", waitTime + 0.1f);
    }
    /// <summary>
    /// Runs under the black screen. Event positions are handed over once and then cleared so they
    /// do not carry into later changes. The load callback runs once, listeners are told, and an
    /// autosave happens unless autoSave is off or the map is excluded. autoSave is then turned back
    /// on.
    /// </summary>
    private void ChangeMapWithFadeEnd()
    {
        ChangeMap(changeMap.mapID, changeMap.x, changeMap.y, changeMap.direction);
        SetEventObjectsPosition();
        eventObjectsPosition = null;
        if (changeMapCallback != null)
        {
            changeMapCallback();
            changeMapCallback = null;
        }
        if (OnChangeMap != null)
        {
            OnChangeMap(TileMapManager.instance.currentTiledData);
        }
        if (autoSave && !isInoreAutoSaveMapID(changeMap.mapID))
        {
            AutoSave();
        }
        ChangeMapAutoSave();
        isChangingMap = false;
        // The events' moves are started again once the screen has faded in.
        Invoke("EnablePlayerControll", ScreenEffectManager.instance.fade.fadeTime);
    }
    /// <summary>
    /// Runs one fade time after the map change, when the screen has faded back in. It reactivates
    /// the player if needed, refreshes events, starts autorun events, and only then enables player
    /// input and events.
    /// </summary>
    private void EnablePlayerControll()
    {
        if (!player.controller.gameObject.activeSelf)
        {
            player.controller.gameObject.SetActive(true);
        }
        EventManager.instance.ResetEvents();
        EventManager.instance.RefreshEvents();
        EventManager.instance.eventInterpreter.AutorunEvent();
        player.isEnabled = true;
        EventManager.instance.isEnableEvents = true;
        
    }

    public void ChangeMap(int mapID, int x, int y, string direction)
    {
        ChangeMap(mapID, x, y, (Direction)Enum.Parse(typeof(Direction), direction));
    }

    /// <summary>
    /// Swaps maps at once, without a fade. The player is moved and turned, the map and its events
    /// are built, and the map's properties are applied. Events are then reset and refreshed and
    /// autorun events start before input comes back.
    /// </summary>
    public void ChangeMap(int mapID, int x, int y, Direction direction)
    {
        player.isEnabled = false;
        EventManager.instance.isEnableEvents = true;

        player.controller.SetPosition(x, y);
        player.controller.Turn(direction);
        gameData.currentMapIndex = mapID;
        TileMapManager.instance.CreateTileMap(gameData.currentMapIndex);
        EventManager.instance.SetEventObjects(gameData.currentMapIndex);
        
        
        TiledMapProperties mapProperties = TileMapManager.instance.currentTiledData.properties;
        mapProperties.SetMap();

        EventManager.instance.ResetEvents();
        EventManager.instance.RefreshEvents();
        EventManager.instance.eventInterpreter.AutorunEvent();
        
        player.isEnabled = true;
    }
    
    /// <summary>
    /// Takes the map, position and facing from the player data after refreshing it with GetData,
    /// then swaps to that map.
    /// </summary>
    public void ChangeMap()
    {
        gameData.playerData.GetData();
        int mapID = gameData.playerData.player.mapID;
        int x = gameData.playerData.player.x;
        int y = gameData.playerData.player.y;
        Direction direction = gameData.playerData.player.graphic.GetDirection();
        ChangeMap(mapID, x, y, direction);
    }

    /// <summary>
    /// The settings are saved together with every game save.
    /// </summary>
    public void SaveGame(string filename, GameData.SaveType saveType)
    {
        SystemDataSave();
        gameData.Save(filename, saveType);
    }

    /// <summary>
    /// Starts play, loads the data, then moves to the saved map with a fade. Autosave is off for
    /// this change, and LoadData runs once the new map exists. Achievements are checked at once,
    /// before the delayed map change has finished.
    /// </summary>
    public void LoadGame(string dataname)
    {
        UIManager.ResetCursors();
        autoSave = false;
        UIManager.instance.popupMessageController.AllClose();
        StartGame();
        gameData.Load(dataname);
        int mapID = gameData.playerData.player.mapID;
        int x = gameData.playerData.player.x;
        int y = gameData.playerData.player.y;
        changeMapCallback = LoadData;
        ChangeMapWithFade(mapID, x, y, gameData.playerData.player.graphic.GetDirection());
        achievements.CheckAchievements();
    }

    /// <summary>
    /// Applies the loaded player data after the map is built. If the save recorded a music name,
    /// that music is played past the music lock. Otherwise the map's own properties are applied.
    /// </summary>
    private void LoadData()
    {
        gameData.playerData.SetData();
        if (enableVirtualPad)
        {
            VirtualPad.instance.Visible();
        }
        TiledMapProperties mapProperties = TileMapManager.instance.currentTiledData.properties;
        if (gameData.playerData.music.name != string.Empty)
        {
            PlayMusic(gameData.playerData.music, true, true);
        }
        else
        {
            mapProperties.SetMap();
        }
    }

    public void PlaySound(string name)
    {
        MasterAudio.PlaySound(name, 1f, 1f);
    }
    public void PlaySound(string name, float volume, float pitch)
    {
        MasterAudio.PlaySound(name, volume, pitch);
    }

    /// <summary>
    /// Does nothing while the music lock is set, unless ignoreLock is true. Asking for the music
    /// already recorded as playing returns early unless over is true. Volume and pitch are stored
    /// as percentages, so a volume of 80 becomes 0.8. The BGM is recorded in the player data after
    /// playing.
    /// </summary>
    public void PlayMusic(BGM bgm, bool ignoreLock = false, bool over = false)
    {
        if(!ignoreLock && Singleton<GameManager>.instance.gameData.playerData.musicLock)
        {
            return;
        }

        string musicName = string.Empty;

        if (bgm.name == string.Empty) 
        {
        }
        else
        {
            musicName = bgm.name;
        }
        
        if(Singleton<GameManager>.instance.gameData.playerData.music.name == bgm.name && !over)
        {
            return;
        }

        UniMusic.pitch = bgm.pitch / 100f; 
        UniMusic.volume = bgm.volume / 100f;
        UniMusic.Play(musicName);

        Singleton<GameManager>.instance.gameData.playerData.music.Set(bgm);
    }

    public static void ReplayMusic()
    {
        instance.PlayMusic(instance.gameData.playerData.music, true, true);
    }

    /// <summary>
    /// Restarts the delay on each call, so only the last requested replay runs.
    /// </summary>
    public static void ReplayMusic(float delay)
    {
        
        if (instance.IsInvoking("ReplayMusic"))
        {
            instance.CancelInvoke("ReplayMusic");
        }
        instance.Invoke("ReplayMusic", delay);
    }

    /// <summary>
    /// A blank name is mapped to the "empty" clip of the "Ambient" playlist. The clip's volume is
    /// set on its playlist entry before it is triggered. Entries that are not found are left alone.
    /// </summary>
    public void PlayAmbient(BGM bgs)
    {
        string ambientName = string.Empty;

        if (bgs.name == string.Empty) 
        {
            ambientName = "empty"; 
        }
        else 
        {
            ambientName = bgs.name; 
        }
        
        MasterAudio.ChangePlaylistPitch("Ambient", bgs.GetPitch());
        MasterAudio.Playlist pl = MasterAudio.GrabPlaylist("Ambient", true);
        MusicSetting ms = pl.MusicSettings.Find(m => m.songName == ambientName);
        if(ms != null)
        {
            ms.volume = bgs.GetVolume();
        }
        MasterAudio.TriggerPlaylistClip("Ambient", ambientName);

        Singleton<GameManager>.instance.gameData.playerData.ambient.Set(bgs);
    }
    /// <summary>
    /// Reads the raw data, reloads the settings and text, then initializes game data with the
    /// number of tile maps.
    /// </summary>
    public void ReadData()
    {
        dataReader.Read();
        SystemDataLoad();
        ReadTextData();
        mapCount = TileMapManager.instance.tileMapData.tiledData.Length;
        gameData.Initialize(mapCount);
        
    }

    private void ReadTextData()
    {
        textData.Initialize();
        textData.SetLanguage(systemData.language);
    }

    /// <summary>
    /// Goes through the load path with an empty name, then gives the new game its ID, timer and
    /// starting items. The player name is set last.
    /// </summary>
    public void NewGame(string playerName)
    {
        LoadGame(string.Empty);
        InitializeGame();
        gameData.playerName = playerName;
    }

    public static void SetGameID(string setGameID)
    {
        gameID = setGameID;
    }

    public static void NewGameID()
    {
        gameID = Guid.NewGuid().ToString();
    }

    /// <summary>
    /// Starting equipment is given by position: the item at position n is added to the inventory
    /// and put in equipment slot n. The character starts hidden.
    /// </summary>
    private void InitializeGame()
    {
        NewGameID();
        playerTimer.playtime = 0;
        instance.gameData.initialItems.ForEach(i =>
        {
            ItemManager.instance.itemInventory.AddItem(i.id, i.count);
        });
        var initEquip = instance.gameData.initialEquipments.Select((id, index) => new { id, index });
        foreach(var p in initEquip)
        {
            ItemManager.instance.itemInventory.AddItem(p.id, 1);
            PlayerManager.instance.equipment.equipments[p.index] = p.id;
        }

        isCharacterVisible = false;
    }
    
    /// <summary>
    /// Settings must load before the text language is set, because the language comes from them.
    /// Each unlocked achievement saves the settings at once.
    /// </summary>
    void Awake()
    {
        changeMap = new CharacterData();
        SystemDataLoad();
        Screen.fullScreen = systemData.fullscreen;
        textData.Initialize();
        textData.SetLanguage(systemData.language);

        developerMode = _developerMode;

        achievements.OnUnlockAchievement += HandleOnUnlockAchievement;
    }

    void HandleOnUnlockAchievement(Achievements.Type type)
    {
        SystemDataSave();
    }
    
    // Use this for initialization
    void Start()
    {
        if(developerMode)
        {
            CommandManager cm = CommandManager.instance;
            if (cm != null)
            {
                cm.gameObject.SetActive(true);
            }
            if(startReadData)
            {
                ReadData();
            }
        }
        else
        {
            CommandManager cm = CommandManager.instance;
            if(cm != null)
            {
                cm.gameObject.SetActive(false);
            }
        }
        UniMusic.masterVolume = systemData.music / 100.0f;
        MasterAudio.MasterVolumeLevel = systemData.sound / 100.0f;
        MasterAudio.PlaylistMasterVolume = 1; // MasterVolumeLevelで緩急をつけた
        mapCount = TileMapManager.instance.tileMapData.tiledData.Length;
        gameData.Initialize(mapCount);
        Application.targetFrameRate = 60;
        PlayerManager.instance.SetBattlePlayer();
        achievements.UnlockAchievements();
    }

    public void StartApp()
    {
        UniMusic.volume = 1; UniMusic.pitch = 1;
        UniMusic.Play(titleMusic);
        UIManager.instance.OpenMenu("UITitleMenu");
    }

    // Update is called once per frame
    void Update()
    {
        MasterAudio.MasterVolumeLevel = systemData.sound / 100.0f;
        UniMusic.masterVolume = systemData.music / 100.0f;

        if (!developerMode)
        {
            return;
        }
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            UIMessageWindowController.instance.showKey = !UIMessageWindowController.instance.showKey;
        }
    }

    public static void CaptureScreenshot()
    {
        Debug.Log("Capture Screenshot");
        Application.CaptureScreenshot("screenshot.png");
    }

    public void DebugSample()
    {
    }

    void OnApplicationQuit()
    {
        SystemDataSave();
    }

    public static void DeleteSave(string filename)
    {
        instance.gameData.DeleteSave(filename);
    }

    private void _Save(string filename, GameData.SaveType saveType)
    {
        instance.SaveGame(filename, saveType);
    }

    /// <summary>
    /// Writes two saves: the requested one, then a Continue save with an empty name.
    /// </summary>
    public static void Save(string filename, GameData.SaveType saveType)
    {
        instance.SaveGame(filename, saveType);
        instance.SaveGame(string.Empty, GameData.SaveType.Continue);
    }
    public static void Save()
    {
        Save(string.Empty, GameData.SaveType.Normal);
    }
    public static void Load(string name, string extension = ".save")
    {
        instance.LoadGame(name + extension);
    }

    public static void AutoSave()
    {
        Save(string.Empty, GameData.SaveType.Auto);
    }

    public static void ChangeMapAutoSave()
    {
        instance.autoSave = true;
    }

    public static void QuickSave()
    {
        Save(string.Empty, GameData.SaveType.Quick);
    }

    /// <summary>
    /// Stores all settings, including the current achievement flags, as one encrypted JSON string
    /// under the "system" key.
    /// </summary>
    public void SystemDataSave()
    {
        systemData.achievements = achievements.achievementFlags;
        string json = JsonMapper.ToJson(systemData);
        string key = "system";
        ES2.Save<string>(json, key + "?encrypt=true&password=ES2_PASSWORD_PLACEHOLDER");
    }

    /// <summary>
    /// When no stored settings exist, it starts from the defaults and picks Japanese or English
    /// from the system language. Either way, the achievement flags and color mode are then applied
    /// from the settings.
    /// </summary>
    public void SystemDataLoad()
    {
        string key = "system";
        if (ES2.Exists(key + "?encrypt=true&password=ES2_PASSWORD_PLACEHOLDER"))
        {
            string json = ES2.Load<string>(key + "?encrypt=true&password=ES2_PASSWORD_PLACEHOLDER");
            systemData = JsonMapper.ToObject<SystemData.Data>(json);
        }
        else
        {
            systemData = defaultSystemData.Create();
            if(Application.systemLanguage == SystemLanguage.Japanese)
            {
                systemData.language = "ja";
            }
            else
            {
                systemData.language = "en";
            }
        }
        achievements.SetFlags(systemData.achievements);
        gameColorMode.SetColorMode(systemData.colorMode);
    }

    /// <summary>
    /// Changes an item count and reports the change when asked. A null result is logged and
    /// returned as null. Anything beyond the limit, except for item 0, is paid out as gold: each
    /// extra unit gives the item's gold value, or 1 if that is 0. For example, 3 extra units worth
    /// 50 each give 150 gold.
    /// </summary>
    public static ItemInventory.ChangeInfo ChangeItem(int itemID, int value, bool useChangeInfo = true)
    {

        ItemInventory.ChangeInfo info = ItemManager.instance.itemInventory.ChangeItem(itemID, value);

        if(useChangeInfo)
        {
            OnChangeInfo(info);
        }

        if( info == null)
        {
            UnityEngine.Debug.LogError(" " + itemID + " " + value + " " + useChangeInfo);
            return null;
        }
        if(info.isOver && itemID != 0)
        {
            int gold = 0; 
            Item item = info.data.item; 
            for(int i = 0; i < info.over; i++)
            {
                if(item.gold == 0)
                {
                    gold += 1;
                }
                else
                {
                    gold += item.gold;
                }
            }
            ItemInventory.ChangeInfo goldInfo = ItemManager.instance.itemInventory.ChangeGold(gold);
            if(useChangeInfo)
            {
                OnChangeInfo(goldInfo);
            }
        }
        return info;
    }

    /// <summary>
    /// Adds 99 of the item, with no conversion of any surplus to gold.
    /// </summary>
    public static ItemInventory.ChangeInfo SpullyItem(int itemID, bool useChangeInfo = true)
    {
        ItemInventory.ChangeInfo info = ItemManager.instance.itemInventory.ChangeItem(itemID, 99);

        if (useChangeInfo)
        {
            OnChangeInfo(info);
        }

        return info;
    }


    /// <summary>
    /// Clears the self switches of every event on that map whose name contains "spiderweb" and that
    /// uses self switches. mapID is an index into the event data list.
    /// </summary>
    public static void ResetSpiderweb(int mapID)
    {
        foreach (EventData e in EventManager.instance.eventDataList[mapID].eventData)
        {
            if(e.name.Contains("spiderweb") && e.isUsingSelfSwitches)
            {
                instance.gameData.variables.SetSelfSwitches(false, 0, 8, mapID, e.id);
            }
        }
        Debug.Log("reset spiderweb " + mapID);
    }

    /// <summary>
    /// Subtracts one before indexing, so map 5 resets index 4.
    /// </summary>
    public static void ResetSpiderwebTK(int mapID)
    {
        ResetSpiderweb(mapID - 1);
    }
    /// <summary>
    /// Does the same spiderweb reset on every map in the event data list, using each map's own ID.
    /// </summary>
    public static void AllResetSpiderweb()
    {
        EventManager.instance.eventDataList.ForEach(d =>
        {
            d.eventData.FindAll(e => e.name.Contains("spiderweb") && e.isUsingSelfSwitches == true).ForEach(f =>
            {
                instance.gameData.variables.SetSelfSwitches(false, 0, 8, d.mapID, f.id);
            });
        });
    }
    public static void ResetSelfSwitches(int mapID)
    {
        foreach (EventData e in EventManager.instance.eventDataList[mapID].eventData)
        {
            if(e.isUsingSelfSwitches)
            {
                instance.gameData.variables.SetSelfSwitches(false, 0, 8, mapID, e.id);
            }
        }
        Debug.Log("reset selfswitches " + mapID);
    }

    public static void ResetSelfSwitchesTK(int mapID)
    {
        ResetSelfSwitches(mapID - 1);
    }

    /// <summary>
    /// Takes a rank from the drop table for dropRank, then adds one random item of that rank. It
    /// returns null when the rank has no items.
    /// </summary>
    public Item _GetItemFromRank(int dropRank)
    {

        ItemData.RankDropTable dropTable = ItemManager.instance.itemData.GetRankDropTable(dropRank);

        int rank = dropTable.GetRank();
        

        Item[] itemRanks =  ItemManager.instance.GetItems(rank);
        if(itemRanks == null || itemRanks.Length == 0)
        {
            return null;
        }
        Item extraItem = itemRanks[UnityEngine.Random.Range(0, itemRanks.Length)];

        ItemInventory.ChangeInfo info = ItemManager.instance.itemInventory.ChangeItem(extraItem.id, 1);

        OnChangeInfo(info);
        Debug.Log("GetItemFromRank table: " + dropRank + " rank: " + rank + " " + extraItem.name);

        return extraItem;

    }


    /// <summary>
    /// The rank passed on comes from the count of "abyss" items through GetFloorRank.
    /// </summary>
    public static Item GetItemFromRank(int dropRank)
    {
        return instance._GetItemFromRank(
            GetFloorRank(
                ItemManager.instance.itemInventory.Count("abyss")
                )
            );
    }

    /// <summary>
    /// Half the count rounded up, between 1 and 24. For example, 5 gives 3, 46 gives 23, 0 or less
    /// gives 1, and 47 or more gives 24.
    /// </summary>
    public static int GetFloorRank(int abyss)
    {
        if(abyss <= 0)
        {
            return 1;
        }
        if(abyss >= 47)
        {
            return 24;
        }
        return Mathf.CeilToInt(((float)abyss) / 2);
    }

    /// <summary>
    /// Adds a random skill that is not owned yet. When every skill is owned, it gives between 30000
    /// and 50000 gold instead, since the integer Random.Range excludes its upper bound.
    /// </summary>
    public static void GetRandomSkill()
    {
        List<Item> allItems = new List<Item>(ItemManager.instance.GetItems("skill"));
        int allCount = allItems.Count;

        allItems.RemoveAll(s =>
        {
            return ItemManager.instance.itemInventory.Count(s.id) > 0;
        });

        if(allItems.Count == 0)
        {
            int gold = UnityEngine.Random.Range(30000, 50001);
            ItemInventory.ChangeInfo goldInfo = ItemManager.instance.itemInventory.ChangeGold(gold);
            OnChangeInfo(goldInfo);
            Debug.Log("GetRandomSkill gold: " + gold + " : " + allCount + " / " + allCount);
            return;
        }

        int have = allCount - allItems.Count;

        Item extraItem = allItems[UnityEngine.Random.Range(0, allItems.Count)];
        
        ItemInventory.ChangeInfo info = ItemManager.instance.itemInventory.ChangeItem(extraItem.id, 1);

        OnChangeInfo(info);
        Debug.Log("GetRandomSkill " + extraItem.name + " : " + have + " / " + allCount);
    }
    
    /// <summary>
    /// Maps 8, 2, 4 and 6 to up, down, left and right. Any other value gives None.
    /// </summary>
    public static Direction GetDirection(int direction)
    {

        switch (direction)
        {
            case 8:
                return Direction.Up;
            case 2:
                return Direction.Down;
            case 4:
                return Direction.Left;
            case 6:
                return Direction.Right;
            default:
                return Direction.None;
        }
    }
    
    /// <summary>
    /// Ignores missing changes and changes of zero. A changed item tagged "companion" refreshes the
    /// companions before the UI shows the change.
    /// </summary>
    public static void OnChangeInfo(ItemInventory.ChangeInfo info)
    {
        if(info == null || info.data == null || info.value == 0 || info.item == null)
        {
            return;
        }
        Item item = info.data.item;
        if(item == null)
        {
            return;
        }
        if (item.ContainsTag("companion"))
        {
            instance.companions.SetCompanion();
        }
        UIManager.instance.ChangeItem(info);
    }

    /// <summary>
    /// Removes up to 1000 of each listed item group and item, adds one of item 500, erases the game
    /// variables, and then moves to map 4 at once, with no fade.
    /// </summary>
    private void _WorldReset()
    {
        ItemManager.instance.itemInventory.RemoveItems("companion", 1000);
        ItemManager.instance.itemInventory.RemoveItems("location", 1000);
        ItemManager.instance.itemInventory.RemoveItems("questitem", 1000);
        ItemManager.instance.itemInventory.RemoveItems("quest", 1000);
        ItemManager.instance.itemInventory.RemoveItem("backpack", 1000);
        ItemManager.instance.itemInventory.RemoveItem("deathspact", 1000);
        ItemManager.instance.itemInventory.RemoveItem("darknessfragment", 1000);
        ItemManager.instance.itemInventory.RemoveItem("fragment_poison", 1000);
        ItemManager.instance.itemInventory.RemoveItem("fragment_thunder", 1000);
        ItemManager.instance.itemInventory.RemoveItem("fragment_ice", 1000);
        ItemManager.instance.itemInventory.RemoveItem("godspeedblade2", 1000);
        ItemManager.instance.itemInventory.AddItem(500, 1);

        gameData.variables.Erase();
        ChangeMap(4, 77, 64, Direction.Down);
    }

    public static void WorldReset()
    {
        instance._WorldReset();
    }

    /// <summary>
    /// Writes to the log only in developer mode. LogError does the same for errors.
    /// </summary>
    public static void Log(string text)
    {
        if(!developerMode)
        {
            return;
        }
        Debug.Log(text);
    }

    public static void LogError(string text)
    {
        if(!developerMode)
        {
            return;
        }
        Debug.LogError(text);
    }

    /// <summary>
    /// Written from outside. ChangeMapWithFadeEnd passes it on to EventManager and clears it.
    /// </summary>
    public static List<EventPosition> eventObjectsPosition
    {
        get
        {
            return instance._eventObjectsPosition;
        }
        set
        {
            instance._eventObjectsPosition = value;
        }
    }

    private void SetEventObjectsPosition()
    {
        EventManager.eventObjectsPosition = eventObjectsPosition;
    }
}
