using UnityEngine;
#if UNITY_EDITOR
using UnityEditor;
#endif
using System.Linq;
using System.Collections.Generic;
using LitJson;

[System.Serializable]
public class GameData
{
	#region enums

	public enum SaveType
	{
		Normal,
		Auto,
		Quick,
		Continue,
		NextGame,
	}

	#endregion

	#region props

	public int currentMapIndex = -1;
	public bool saveAccess;
	public GameVariables variables;
	public PlayerData playerData;

	public int globalVariableCount;
	public int localVariableCount;
	public int localCount;

	#endregion


	#region player data

	public string playerName
	{
		get { return playerData.name; }
		set { playerData.name = value; }
	}

	public CharacterData defaultPlayerData
	{
		get { return GameManager.gameSystemData.data.defaultData.player; }
	}

	public float[] characterSpeed
	{
		get { return new float[] { 0.1f, 2f, 1.25f, 0.75f, 0.5f, 0.15f, 0.1f }; }
	}

	public float[] characterMoveFrequency
	{
		get { return new float[] { 0f, 2f, 1.25f, 0.75f, 0.5f, 0f }; }
	}

	#endregion


	#region variables

	public Variables localVariables
	{
		get { return variables.local[currentMapIndex]; }
	}

	public Variables globalVariables
	{
		get { return variables.global; }
	}

	#endregion

	#region initial equipments

	public List<InitialItem> initialItems;

	[System.Serializable]
	public class InitialItem
	{
		public int id;
		public int count;
	}

	public List<int> initialEquipments;
	#endregion

	public int GetSaveNumber(string name)
	{
		List<string> files = new List<string>(ES2.GetFiles("", "*.save"));
		List<string> result = files.FindAll(f => f.Contains(name) == true);
		return result.Count;
	}

	#region methods

	public void Initialize(int localCount)
	{
		this.localCount = localCount;
		variables = new GameVariables(globalVariableCount, localVariableCount, localCount);
	}

	#region variable control

	public Variables GetVariables(bool global, int mapID)
	{
		if (global)
			return this.globalVariables;
		return (mapID == -1) ? this.variables.local[currentMapIndex] : this.variables.local[mapID];
	}

	public Variables GetVariables(bool global)
	{
		return GetVariables(global, currentMapIndex);
	}

	public bool GetSwitch(int index)
	{
		return variables.local[currentMapIndex].switches[index];
	}
	#endregion


	#region save load

	/// <summary>
	/// Save the specified data and name.
	/// If filename == string.Empty. It is going to be a new save file..
	/// </summary>
	public void Save(string filename, SaveType saveType)
	{
		ES2Save(filename, saveType);
	}

	/// <summary>
	/// Load the specified data and name.
	/// </summary>
	public void Load(string loadName)
	{
		ES2Load(loadName);
	}

	public void DeleteSave(string filename)
	{
		if (filename == string.Empty)
			return;
		ES2.Delete(filename);
	}


	public void DeleteAll()
	{
		ES2.Delete(string.Empty);
	}

	public void NewVariables()
	{
		globalVariables.switches = new bool[globalVariableCount];
		globalVariables.intVariables = new int[globalVariableCount];

		for (int local = 0; local < variables.local.Count; local++)
		{
			for (int v = 0; v < localVariableCount; v++)
			{
				variables.local[local].switches[v] = false;
				variables.local[local].intVariables[v] = 0;
			}
		}

		// Self variables
		variables.SelfSwitchesSetting();
	}

	public void NewData()
	{
		string json = JsonMapper.ToJson(GameManager.gameSystemData.data.defaultData);
		playerData = JsonMapper.ToObject<PlayerData>(json);
		playerData.name = Singleton<GameManager>.instance.GetText("PlayerName");

		CharacterState defaultState = Singleton<PlayerManager>.instance.defaultPlayerState;

		Singleton<PlayerManager>.instance.playerState.Set(defaultState);

		Singleton<PlayerManager>.instance.playerState.defaultState = new CharacterState();
		Singleton<PlayerManager>.instance.playerState.defaultState.Set(defaultState);

		NewVariables();

		EventManager.vortex.ResetVortex();

		ItemInventory itemInventory = Singleton<ItemManager>.instance.itemInventory;
		itemInventory.SetItemInventoryData(null, null);

		Singleton<PlayerManager>.instance.InitializeState();
	}

	#endregion


	public SaveState GetCurrentSaveState()
	{
		SaveState save = new SaveState();
		save.gameID = GameManager.gameID;
		save.saveType = SaveType.Normal;
		save.playerName = playerData.name;
		save.level = PlayerManager.level;
		save.mapID = currentMapIndex;
		save.playTime = (int)GameManager.playerTimer.playtime;
		save.eqipments = new List<int>(Singleton<PlayerManager>.instance.equipment.equipments);
		save.companions = new List<int>(Singleton<ItemManager>.instance.itemInventory.GetItems("companion").Select(i => i.id).ToList());
		save.timestamp = System.DateTime.Now.ToString();
		save.isFuture = GameManager.isFuture;

		save.clearCount = Singleton<ItemManager>.instance.itemInventory.Count(500);

		return save;
	}

	public List<SaveState> GetSaveState(UISave.Mode saveMode)
	{
		List<SaveState> states = new List<SaveState>();
		List<string> autoFiles = new List<string>(ES2.GetFiles("", "*.auto"));
		List<string> quickFiles = new List<string>(ES2.GetFiles("", "*.quick"));
		List<string> normalFiles = new List<string>();

		if (saveMode == UISave.Mode.Load)
		{
			normalFiles.AddRange(autoFiles);
			normalFiles.AddRange(quickFiles);
		}
		normalFiles.AddRange(new List<string>(ES2.GetFiles("", "*.save")));
		foreach (string file in normalFiles)
		{
			if (ES2.Exists(file + "?tag=head&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
			{
				string headJson = ES2.Load<string>(file + "?tag=head&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
				SaveState saveState = JsonMapper.ToObject<SaveState>(headJson);

				SaveState state = new SaveState(saveState);
				state.filename = file;
				states.Add(state);
			}
			else
			{
				string saveGameID = string.Empty;
				if (ES2.Exists(file + "?tag=gid&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
				{
					saveGameID = ES2.Load<string>(file + "?tag=gid&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
				}
				else
				{
					saveGameID = GameManager.gameID;
				}
				SaveState state = new SaveState();
				state.filename = file;
				state.gameID = saveGameID;
				if (ES2.Exists(file + "?tag=savetype&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
				{
					state.saveType = (SaveType)ES2.Load<int>(file + "?tag=savetype&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
				}
				else
				{
					state.saveType = SaveType.Normal;
				}

				string playerDataJson = string.Empty;

				PlayerData playerData = null;
				if (ES2.Exists(file + "?tag=pd&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
				{
					playerDataJson = ES2.Load<string>(file + "?tag=pd&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
					playerData = JsonMapper.ToObject<PlayerData>(playerDataJson);
				}
				if (playerData != null)
				{
					state.playerName = playerData.name;
					state.mapID = playerData.player.mapID;
				}

				if (ES2.Exists(file + "?tag=pe&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
				{
					state.eqipments = ES2.LoadList<int>(file + "?tag=pe&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
				}
				if (ES2.Exists(file + "?tag=time&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
				{
					state.timestamp = ES2.Load<string>(file + "?tag=time&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
				}

				state.companions = new List<int>();
				List<int> itemIDs = new List<int>();
				if (ES2.Exists(file + "?tag=ii&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
				{
					itemIDs = new List<int>(ES2.LoadArray<int>(file + "?tag=ii&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"));
				}

				foreach (int id in itemIDs)
				{
					Item item = Singleton<ItemManager>.instance.GetItem(id);
					if (item == null)
						continue;
					if (item.ContainsTag("companion"))
						state.companions.Add(id);
				}

				int[] itemCounts = new int[0];
				if (ES2.Exists(file + "?tag=ii&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
				{
					itemCounts = ES2.LoadArray<int>(file + "?tag=ic&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
				}

				int index = itemIDs.IndexOf(500);
				if (index != -1)
					state.clearCount = itemCounts[index];

				if (ES2.Exists(file + "?tag=pt&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
				{
					state.playTime = (int)ES2.Load<long>(file + "?tag=pt&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
				}
				else
				{
					state.playTime = 0;
				}

				//	Check future;
				if (ES2.Exists(file + "?tag=gs&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
				{
					bool[] switches = ES2.LoadArray<bool>(file + "?tag=gs&encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER");
					state.isFuture = switches[2];
				}
				else
				{
					state.isFuture = false;
				}

				states.Add(state);
			}
		}
		return states;
	}

	[System.Serializable]
	public class SaveState
	{
		public string playerName;
		public string filename;
		public string gameID;
		public int level;
		public int playTime;
		public string timestamp;
		public int mapID;
		public List<int> companions;
		public List<int> eqipments;
		public bool isFuture;
		public int clearCount;
		public SaveType saveType;

		public SaveState() { }

		public SaveState(SaveState other)
		{
			playerName = other.playerName;
			filename = other.filename;
			gameID = other.gameID;
			level = other.level;
			playTime = other.playTime;
			timestamp = other.timestamp;
			mapID = other.mapID;
			companions = new List<int>(other.companions);
			eqipments = new List<int>(other.eqipments);
			isFuture = other.isFuture;
			saveType = other.saveType;
			clearCount = other.clearCount;
		}
	}

	#region ES2

	private string GetExtension(SaveType saveType)
	{
		switch (saveType)
		{
			case SaveType.Normal:
				return ".save";
			case SaveType.Auto:
				return ".auto";
			case SaveType.Quick:
				return ".quick";
			case SaveType.Continue:
				return "";
			case SaveType.NextGame:
				return ".save";

			default:
				return ".save";
		}
	}

	private void ES2Delete(string filename)
	{
		ES2.Delete(filename);
	}

	private void ES2Save(string filename, SaveType saveType)
	{
		if (filename == string.Empty)
		{
			switch (saveType)
			{
				case SaveType.Normal:
				case SaveType.NextGame:
					filename = Singleton<GameManager>.instance.systemData.saveCount + "_" + playerData.name + GetExtension(saveType);
					Singleton<GameManager>.instance.systemData.saveCount++;
					break;
				case SaveType.Auto:
				case SaveType.Quick:
					filename = playerData.name + GetExtension(saveType);
					break;
				case SaveType.Continue:
					filename = "continue";
					break;
			}
		}
		using (ES2Writer writer = ES2Writer.Create(filename + "?encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
		{
			writer.Write<string>(GameManager.gameVersion, "game version");
			writer.Write<string>(GameManager.saveVersion, "save version");
			if (GameManager.gameID == string.Empty)
			{
				GameManager.NewGameID();
				writer.Write<string>(GameManager.gameID, "gid");
			}
			else
				writer.Write<string>(GameManager.gameID, "gid");

			SaveState head = Singleton<GameManager>.instance.gameData.GetCurrentSaveState();
			head.saveType = saveType;
			string headJson = JsonMapper.ToJson(head);
			writer.Write<string>(headJson, "head");
			writer.Write<int>((int)saveType, "savetype");
			writer.Write<string>(System.DateTime.Now.ToString(), "time");

			// difficulty
			writer.Write<int>((int)GameManager.difficulty, "difficulty");

			// Save player
			playerData.GetData();
			string json = JsonMapper.ToJson(playerData);
			writer.Write<string>(json, "pd");
			writer.Write<int>(Singleton<PlayerManager>.instance.playerState.level, "pl");
			writer.Write<int>(Singleton<PlayerManager>.instance.playerState.health, "ph");
			writer.Write<int>(Singleton<PlayerManager>.instance.equipment.equipments, "pe");

			writer.Write<int>(Singleton<PlayerManager>.instance.equipment.activeSkills, "pas");
			writer.Write<int>(Singleton<PlayerManager>.instance.equipment.passiveSkills, "pps");

			// Variables
			writer.Write<bool>(globalVariables.switches, "gs");
			writer.Write<int>(globalVariables.intVariables, "gv");

			// Vortex
			writer.Write<bool>(EventManager.vortex.vortexOpen, "vo");

			int[] localSwitches = new int[variables.local.Count];
			string[] localVariables = new string[variables.local.Count];
			for (int local = 0; local < variables.local.Count; local++)
			{
				BitInt switchInts = new BitInt(0);
				for (int i = 0; i < localVariableCount; i++)
				{
					switchInts[i] = variables.local[local].switches[i];
					localVariables[local] += variables.local[local].intVariables[i] + ",";
				}
				localSwitches[local] = switchInts.value;
			}
			writer.Write<int>(localSwitches, "ls");
			writer.Write<string>(localVariables, "lv");

			// Self switches
			List<string> keyList = new List<string>(variables.selfSwitches.Keys);
			List<int> valueList = new List<int>(variables.selfSwitches.Values);
			writer.Write<string>(keyList.ToArray(), "ssk");
			writer.Write<int>(valueList.ToArray(), "ssv");

			// Event positions
			List<EventPosition> eventPositions = EventManager.eventObjectsPosition;
			writer.Write<EventPosition>(eventPositions, "ep");

			// save inventory data
			ItemInventory itemInventory = Singleton<ItemManager>.instance.itemInventory;
			int[] itemIDs = itemInventory.itemIDs;
			int[] itemCounts = itemInventory.itemCounts;
			if (itemIDs == null)
				writer.Write<int>(new int[0], "ii");
			else
				writer.Write<int>(itemIDs, "ii");
			if (itemCounts == null)
				writer.Write<int>(new int[0], "ic");
			else
				writer.Write<int>(itemCounts, "ic");

			// PlayTime
			writer.Write<long>(GameManager.playerTimer.playtime, "pt");

			writer.Save();
		}
	}

	private void ES2Load(string filename)
	{
		if (!ES2.Exists(filename) || filename == string.Empty)
		{
			NewData();
			return;
		}
		using (ES2Reader reader = ES2Reader.Create(filename + "?encrypt=true&password=SAVE_PASSWORD_PLACEHOLDER"))
		{
			ES2Data data = reader.ReadAll();

			string gameVersion = data.Load<string>("game version");
			string saveVersion = data.Load<string>("save version");

			if (data.TagExists("gid"))
			{
				GameManager.SetGameID(data.Load<string>("gid"));
			}
			else
				GameManager.NewGameID();

			// difficulty
			if (data.TagExists("difficulty"))
				GameManager.difficulty = (GameManager.Difficulty)data.Load<int>("difficulty");
			else
				GameManager.difficulty = GameManager.Difficulty.Normal;

			// Load player
			string json = data.Load<string>("pd");
			playerData = JsonMapper.ToObject<PlayerData>(json);

			CharacterState defaultState = Singleton<PlayerManager>.instance.defaultPlayerState;

			Singleton<PlayerManager>.instance.playerState.Set(defaultState);

			Singleton<PlayerManager>.instance.playerState.defaultState = new CharacterState();
			Singleton<PlayerManager>.instance.playerState.defaultState.Set(defaultState);

			int level = data.Load<int>("pl");
			Singleton<PlayerManager>.instance.playerState.level = level;

			Singleton<PlayerManager>.instance.equipment.Initialize();
			Singleton<PlayerManager>.instance.equipment.equipments = data.LoadList<int>("pe");
			Singleton<PlayerManager>.instance.equipment.activeSkills = data.LoadList<int>("pas");
			Singleton<PlayerManager>.instance.equipment.passiveSkills = data.LoadList<int>("pps");

			int health = data.Load<int>("ph");
			Singleton<PlayerManager>.instance.playerState.health = health;

			// Load Variables
			globalVariables.switches = data.LoadArray<bool>("gs");
			globalVariables.intVariables = data.LoadArray<int>("gv");


			int[] localSwitchesSource = data.LoadArray<int>("ls");
			string defaultLocalVariables = string.Empty;
			for (int i = 0; i < variables.local.Count; i++)
			{
				defaultLocalVariables += "0,";
			}
			string[] localVariablesSource = data.LoadArray<string>("lv");

			for (int local = 0; local < variables.local.Count; local++)
			{
				BitInt localSwitch;
				if (local >= localSwitchesSource.Length)
				{
					localSwitch = new BitInt(0);
				}
				else
					localSwitch = new BitInt(localSwitchesSource[local]);

				string[] localVariableSource = defaultLocalVariables.Split(',');
				if (local < localVariablesSource.Length)
				{
					localVariableSource = localVariablesSource[local].Split(',');
				}
				for (int i = 0; i < localVariableCount; i++)
				{
					variables.local[local].switches[i] = localSwitch[i];
					int value = 0;
					if (i < localVariableSource.Length && localVariableSource[i] != string.Empty)
						value = int.Parse(localVariableSource[i]);
					variables.local[local].intVariables[i] = value;
				}
			}

			// setting Self variables
			List<string> keyList = new List<string>(data.LoadArray<string>("ssk"));
			List<int> valueList = new List<int>(data.LoadArray<int>("ssv"));
			variables.SelfSwitchesSetting();
			for (int i = 0; i < keyList.Count; i++)
			{
				if (!variables.selfSwitches.ContainsKey(keyList[i]))
					continue;
				variables.selfSwitches[keyList[i]] = valueList[i];
			}

			// Load vortex and event positions
			if (data.TagExists("vo"))
			{
				EventManager.vortex.SetVortex(data.LoadArray<bool>("vo"));
			}
			else
				EventManager.vortex.ResetVortex();

			if (data.TagExists("ep"))
				GameManager.eventObjectsPosition = data.LoadList<EventPosition>("ep");

			// load inventory data
			ItemInventory itemInventory = Singleton<ItemManager>.instance.itemInventory;
			itemInventory.SetItemInventoryData(data.LoadArray<int>("ii"), data.LoadArray<int>("ic"));

			Singleton<PlayerManager>.instance.InitializeState();

			// PlayTime
			if (data.TagExists("pt"))
				GameManager.playerTimer.playtime = data.Load<long>("pt");
		}
	}

	#endregion


	#endregion
}
