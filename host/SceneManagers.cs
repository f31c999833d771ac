// The scene's data assets and managers (see Scene.cs).
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static partial class Scene
{
	/// <summary>
	/// ReadData fills these fields and BuildManagers reads them, as do the builders it calls
	/// (CharacterNames reads gameSystemData, eventDataObject and itemData). ReadData therefore has
	/// to run first; until then every one of them is null.
	/// </summary>
	static TileMapData tileMapData;
	static GameSystemData gameSystemData;
	static SystemData systemData;
	static TextData textData;
	static ItemData itemData;
	static LocationData locationData;
	static CharacterStateData characterStateData;
	static MovementsData movementsData;
	static BattleData battleData;
	static BattleBehaviourData battleBehaviourData;
	static EventDataObject eventDataObject;
	/// <summary>
	/// SkillItemObject in SceneSkills.cs puts each skill object under this manager's transform and
	/// adds it to its skillObjects list. The manager has to exist before any skill is built.
	/// </summary>
	static PlayerManager playerManager;
	/// <summary>
	/// Set in BuildManagers. It carries the camera components, the grayscale effect and the camera
	/// shake, which moves this same object.
	/// </summary>
	static GameObject mainCamera;
	/// <summary>
	/// The same controller that the GameManager gets as game.player.
	/// </summary>
	static PlayerChacterController mapPlayer;

	// The data assets with the paths of their files under Assets/, read in the order the readers
	// need (the tile maps first: the game system data looks at them).
	static DataReader ReadData(TileMapManager tileMapManager)
	{
		// Comes from the tile map manager rather than from an asset. It is placed first in the
		// reader's list.
		tileMapData = tileMapManager.tileMapData;
		gameSystemData = Asset<GameSystemData>("GameSystemData");
		systemData = Asset<SystemData>("SystemData");
		textData = Asset<TextData>("TextData");
		textData.localizationPath = "Localization";
		itemData = Asset<ItemData>("ItemData");
		locationData = Asset<LocationData>("LocationData");
		locationData.path = "Data/location.tsv";
		characterStateData = Asset<CharacterStateData>("CharacterStateData");
		characterStateData.path = "Data/States";
		characterStateData.equipmentPath = "Data/Equipment";
		characterStateData.skillPath = "Data/Skills";
		movementsData = Asset<MovementsData>("MovementsData");
		movementsData.dataPath = "Data/Movements";
		movementsData.eventsPath = "Data/MovementEvents";
		battleData = Asset<BattleData>("BattleData");
		battleData.wavesPath = "Data/Battle/waves.tsv";
		battleData.dataPath = "Data/Battle/battles.tsv";
		battleData.championPath = "Data/Battle/champion.tsv";
		battleData.championRankPath = "Data/Battle/championrank.tsv";
		battleData.battleFieldPath = "Data/Battle/battlefield.tsv";
		battleBehaviourData = Asset<BattleBehaviourData>("BattleBehaviourData");
		battleBehaviourData.dataPath = "Data/Behaviours";
		battleBehaviourData.eventsPath = "Data/BehaviourEvents";
		eventDataObject = Asset<EventDataObject>("EventDataObject");

		// All paths above are set before Read, which takes the list as given.
		DataReader reader = Asset<DataReader>("DataReader");
		reader.data = new List<DataScriptableObject> { tileMapData, gameSystemData, systemData, textData, itemData, locationData, characterStateData, movementsData, battleData, battleBehaviourData, eventDataObject };
		// Here 11, one for each asset in the list.
		reader.dataCount = reader.data.Count;
		reader.Read();
		return reader;
	}

	static void BuildManagers(DataReader dataReader)
	{
		// Input
		ControllerManager controllerManager = Make<ControllerManager>("ControllerManager", root);
		// This joystick object is also the target of the virtual pad's hidden joystick further
		// down.
		controllerManager.easyJoystick = Make<EasyJoystick>("Joystick", controllerManager.transform);
		controllerManager.easyButtons = new[] { Make<EasyButton>("ButtonA", controllerManager.transform), Make<EasyButton>("ButtonB", controllerManager.transform) };

		// Cameras
		GameCamera gameCamera = Make<GameCamera>("GameCamera", root);
		// The main camera sits on the object that follows (BattleManager.battleCamera), so that a
		// shake moves it about that spot.
		mainCamera = Obj("MainCamera", Obj("Camera", gameCamera.transform).transform);
		Add<Camera>(mainCamera);
		Add<tk2dCamera>(mainCamera);
		// Handed to BuildColorMode, so the colour modes work through this effect on the main
		// camera.
		UnityStandardAssets.ImageEffects.Grayscale grayscale = Add<UnityStandardAssets.ImageEffects.Grayscale>(mainCamera);
		GameObject uiCamera = Obj("UICamera", gameCamera.transform);
		Add<Camera>(uiCamera);
		Add<tk2dCamera>(uiCamera);
		// The game camera's members _main and _ui take the two camera objects.
		Set(gameCamera, "_main", mainCamera);
		Set(gameCamera, "_ui", uiCamera);

		// Built here so that it can be handed to the GameManager as gameColorMode further down.
		GameColorMode colorMode = BuildColorMode(grayscale);

		// Screen effects
		ScreenEffectManager screenEffects = Make<ScreenEffectManager>("ScreenEffectManager", root);
		screenEffects.fade = BuildFade("Fade", screenEffects.transform);
		screenEffects.eventFade = BuildFade("EventFade", screenEffects.transform);
		screenEffects.screenColor = BuildScreenColor("ScreenColor", screenEffects.transform);
		screenEffects.screenFlash = BuildScreenColor("ScreenFlash", screenEffects.transform);
		// The shake sits on the main camera and moves its own transform. Because that camera is a
		// child of the "Camera" object, the offsets stay relative to the parent.
		screenEffects.cameraShake = Add<ShakeObject>(mainCamera);
		screenEffects.cameraShake.target = mainCamera.transform;
		// The default shake ranges from -0.05 to 0.05 on x and y, with none on z.
		screenEffects.defaultShakeMinPower = new Vector3(-0.05f, -0.05f, 0f);
		screenEffects.defaultShakeMaxPower = new Vector3(0.05f, 0.05f, 0f);
		// Each map effect, and the default one, is a single sprite named "effect_" plus its name,
		// under the screen effect manager.
		screenEffects.mapEffect = new[] { MapEffect("field", screenEffects.transform), MapEffect("town", screenEffects.transform), MapEffect("home", screenEffects.transform) };
		screenEffects.defaultEffect = MapEffect("default", screenEffects.transform);

		// Music: one clip per music of the loop table (44.1 kHz), each running a second past its
		// loop's end as music files do, and the jingles.
		UniMusic music = Make<UniMusic>("UniMusic", root);
		Set(music, "audioSource", Add<AudioSource>(Obj("Music", music.transform)));
		Set(music, "meAudioSource", Add<AudioSource>(Obj("MusicEffect", music.transform)));
		// Length in seconds is (loopStart + loopLength) / 44100 + 1. For example, loopStart 44100
		// and loopLength 88200 give 132300 / 44100 + 1 = 4 s.
		Set(music, "clips", gameSystemData.musicInfo.Select(m => new AudioClip(m.name, (m.loopStart + m.loopLength) / 44100f + 1f, 44100)).ToList());
		// Each jingle gets a 3 s clip at 44100 Hz, in the order of MusicEffects.
		Set(music, "meClips", MusicEffects.Select(n => new AudioClip(n, 3f, 44100)).ToList());
		Get<Timer>(music, "fadeTimer").time = 1f;
		// The ambient playlist (Master Audio): a song for each map's ambient sound, and "empty" for
		// none.
		DarkTonic.MasterAudio.MasterAudio.Playlist ambient = DarkTonic.MasterAudio.MasterAudio.GrabPlaylist("Ambient", true);
		// Takes each map's ambient name, drops empty ones, adds "empty" and removes duplicates.
		// Maps with "wind", "wind" and "" give "wind" and "empty".
		foreach (string song in tileMapData.tiledData.Select(t => t.properties.bgs.name).Where(n => n != "").Append("empty").Distinct())
		{
			// A song goes in only if the playlist has no setting by that name yet, so songs
			// already present are not added twice.
			if (!ambient.MusicSettings.Exists(m => m.songName == song)) ambient.MusicSettings.Add(new DarkTonic.MasterAudio.MusicSetting { songName = song });
		}

		// Items and the player's progress
		ItemManager itemManager = Make<ItemManager>("ItemManager", root);
		itemManager.itemData = itemData;
		// The caps by tag as the scene sets them: gold is not held to the bag size.
		itemManager.itemInventory.maximum.Add(new ItemInventory.Maximum { tag = "currency", max = 99999 });
		Make<ItemEquipment>("ItemEquipment", root);
		playerManager = Make<PlayerManager>("PlayerManager", root);
		playerManager.stateData = characterStateData;
		playerManager.locationData = locationData;
		// One equipment type per pair in EquipmentSlots: the first string is the slot, the second
		// the item tag. That makes twelve types.
		playerManager.equipmentType = EquipmentSlots.Select(s => new PlayerManager.EquipmentType { equipmentType = s[0], itemTag = s[1] }).ToArray();
		playerManager.equipment.equipmentsCount = 10;
		playerManager.equipment.activeSkillsCount = 3;
		playerManager.equipment.passiveSkillsCount = 2;

		// Characters on the map
		SpriteManager spriteManager = Make<SpriteManager>("SpriteManager", root);
		// One animation library per name from CharacterNames, each a child of the sprite manager.
		spriteManager.spriteAnimations = CharacterNames().Select(n => CharacterLibrary(n, spriteManager.transform)).ToList();
		// Has to exist before any CharacterSprite call, because that method copies this field. The
		// event prefab, the player and the companions below are all built after it.
		tileCollection = Make<tk2dSpriteCollectionData>("TileCollection", root);
		// The definitions are named "tiles/0" up to "tiles/" plus TileCount minus one.
		tileCollection.spriteDefinitions = Enumerable.Range(0, TileCount).Select(i => new tk2dSpriteDefinition { name = "tiles/" + i }).ToArray();

		EventManager eventManager = Make<EventManager>("EventManager", root);
		eventManager.eventDataObject = eventDataObject;
		eventManager.eventFactory = Make<EventFactory>("EventFactory", eventManager.transform);
		// BuildDeveloper later reads this prefab to add the state view.
		eventManager.eventFactory.eventPrefab = EventPrefab();
		// The spider web and the vortex are stored in the event manager's _spiderWeb and _vortex
		// members.
		Set(eventManager, "_spiderWeb", Make<EventSpiderWeb>("SpiderWeb", eventManager.transform));
		EventVortex vortex = Make<EventVortex>("Vortex", eventManager.transform);
		vortex.arrow = Obj("VortexArrow", vortex.transform).transform;
		Set(eventManager, "_vortex", vortex);

		PlayerChacterController player = BuildPlayer();
		mapPlayer = player;
		TileMapCompanions companions = Make<TileMapCompanions>("Companions", root);
		// Three companions, Companion0 to Companion2, each built inactive.
		companions.companions = Enumerable.Range(0, 3).Select(i => MapCharacter("Companion" + i, companions.transform, false)).ToList();

		PlayTimer playTimer = Make<PlayTimer>("PlayTimer", root);
		ShowPicture pictures = Make<ShowPicture>("ShowPicture", root);
		// Ten pictures, each copied from a tk2dSprite on the "Picture" prefab.
		pictures.count = 10;
		pictures.prefab = Add<tk2dSprite>(Prefab("Picture"));

		VirtualPad virtualPad = Make<VirtualPad>("VirtualPad", root);
		virtualPad.hideMenuButton = Make<HideMenuButton>("MenuButton", virtualPad.transform);
		virtualPad.hideMenuButton.target = Obj("MenuButtonSprite", virtualPad.hideMenuButton.transform);
		virtualPad.hideJoyStick = Make<HideJoyStick>("JoyStick", virtualPad.transform);
		virtualPad.hideJoyStick.target = controllerManager.easyJoystick.gameObject;
		// A desktop build: the touch pad stays hidden (GameManager shows it only with enableVirtualPad).
		virtualPad.hideMenuButton.isVisible = false;
		virtualPad.hideJoyStick.isVisible = false;

		// The main menu is looked up only after BuildUI. BuildDeveloper's lookup of "UIVariables"
		// also comes later.
		BuildUI();
		virtualPad.hideJoyStick.menu = uiManager.GetMenu("UIMainMenu");
		BuildBattle();

		// The game
		GameManager game = Make<GameManager>("GameManager", root);
		Set(game, "_root", root);
		Set(game, "_testObjects", Make<TestObjects>("TestObjects", root));
		game.dataReader = dataReader;
		game.defaultSystemData = systemData;
		Set(game, "_gameSystemData", gameSystemData);
		game.textData = textData;
		game.player = player;
		game.companions = companions;
		Set(game, "_gameVersion", "1.0");
		Set(game, "_gameCamera", gameCamera);
		game.gameColorMode = colorMode;
		Set(game, "titleMusic", "title");
		Set(game, "pauseSound", "Pause");
		GameObject pauseSprite = Sprite("Pause", game.transform, "pause", false).gameObject;
		Set(game, "pauseSprite", pauseSprite);
		Set(game, "_playTimer", playTimer);
		Set(game, "_developerMode", developerMode);
		CommandManager commands = Make<CommandManager>("CommandManager", root);
		// A fresh dictionary, made before BuildDeveloper, which writes the "debug" alias into it.
		commands.alias = new Dictionary<string, CommandAliase>();
		// Only with developerMode. By this point the event prefab and the UI it reaches into
		// already exist.
		if (developerMode) BuildDeveloper(commands, eventManager, controllerManager);
		// Game data starts with 100 global and 20 local variables.
		game.gameData.globalVariableCount = 100;
		game.gameData.localVariableCount = 20;
		// A new game starts with three of item 10, the item id the lucky charm also creates, plus
		// equipment 1001 and 2001.
		game.gameData.initialItems = new List<GameData.InitialItem> { new GameData.InitialItem { id = 10, count = 3 } };
		game.gameData.initialEquipments = new List<int> { 1001, 2001 };
		// Autosave is skipped on maps 2 and 3.
		game.ignoreAutoSaveMapID = new List<int> { 2, 3 };
	}

	// The jingles (UniMusic.PlayME) the events play.
	static readonly string[] MusicEffects = { "Fanfare", "LevelUp", "GameOver" };

	// The equipment slots shown in the menus: PlayerEquipment's slots, then the skill slots.
	static readonly string[][] EquipmentSlots =
	{
		new[] { "Weapon", "weapon" }, new[] { "Off-Hand", "offhand" }, new[] { "Head", "head" }, new[] { "Chest", "chest" }, new[] { "Feet", "feet" },
		new[] { "Relic", "relic" }, new[] { "Relic2", "relic" },
		new[] { "ActiveSkill1", "activeskill" }, new[] { "ActiveSkill2", "activeskill" }, new[] { "ActiveSkill3", "activeskill" },
		new[] { "PassiveSkill1", "passiveskill" }, new[] { "PassiveSkill2", "passiveskill" },
	};

	/// <summary>
	/// Shared by every CharacterSprite that BuildManagers makes.
	/// </summary>
	static tk2dSpriteCollectionData tileCollection;

	// The scene's developer mode (GameManager): the command manager and the variables view.
	public static bool developerMode;

	/// <summary>
	/// Builds a 0.5 s fade from transparent black to opaque black. Its tk2dFade drives a "fade"
	/// sprite under it.
	/// </summary>
	static Fade BuildFade(string name, Transform parent)
	{
		Fade fade = Make<Fade>(name, parent);
		fade.fadeTime = 0.5f;
		fade.fadeColorFrom = new Color(0, 0, 0, 0);
		fade.fadeColorTo = new Color(0, 0, 0, 1);
		tk2dFade view = Add<tk2dFade>(fade.gameObject);
		view.fade = fade;
		view.sprite = Sprite("FadeSprite", fade.transform, "fade", false);
		return fade;
	}

	/// <summary>
	/// Builds a screen colour drawn with a white sprite named after it plus "Sprite".
	/// </summary>
	static ScreenColor BuildScreenColor(string name, Transform parent)
	{
		ScreenColor color = Make<ScreenColor>(name, parent);
		color.sprite = Sprite(name + "Sprite", color.transform, "white", false);
		return color;
	}

	static ScreenEffectManager.MapEffect MapEffect(string name, Transform parent)
	{
		ScreenEffectManager.MapEffect effect = new ScreenEffectManager.MapEffect(name);
		effect.objects = new[] { Sprite("Effect_" + name, parent, "effect_" + name, false).gameObject };
		return effect;
	}

	// Colour modes: plain, and two ramps of the grayscale effect.
	static GameColorMode BuildColorMode(UnityStandardAssets.ImageEffects.Grayscale grayscale)
	{
		GameColorMode mode = Make<GameColorMode>("GameColorMode", root);
		mode.grayscale = grayscale;
		// The plain palette has four greys, from black through 0.33 and 0.66 to white. The green
		// palette has four greens.
		GameColorMode.Palette plain = new GameColorMode.Palette { name = "default", color = new[] { new Color(0, 0, 0, 1), new Color(0.33f, 0.33f, 0.33f, 1), new Color(0.66f, 0.66f, 0.66f, 1), new Color(1, 1, 1, 1) } };
		GameColorMode.Palette green = new GameColorMode.Palette { name = "green", color = new[] { new Color(0.06f, 0.22f, 0.06f, 1), new Color(0.19f, 0.38f, 0.19f, 1), new Color(0.55f, 0.67f, 0.06f, 1), new Color(0.61f, 0.74f, 0.06f, 1) } };
		Set(mode, "palettes", new List<GameColorMode.Palette> { plain, green });
		Set(mode, "defaultPalette", plain);
		Set(mode, "customPalettes", new List<GameColorMode.CustomPalette>());
		Set(mode, "defaultCustomPalette", new GameColorMode.CustomPalette { name = "default", colors = new List<GameColorMode.CustomPalette.ColorType>() });
		Set(mode, "colorMaterials", new List<GameColorMode.ColorMaterial>());
		List<GameColorMode.ColorMode> modes = new List<GameColorMode.ColorMode>();
		// Each triple is a mode name, a palette name and a ramp. An empty ramp means no texture,
		// so "default" has none, while "gray" pairs the plain palette with the ramp_gray ramp.
		foreach (string[] m in new[] { new[] { "default", "default", "" }, new[] { "green", "green", "ramp_green" }, new[] { "gray", "default", "ramp_gray" } })
		{
			GameColorMode.ColorMode cm = new GameColorMode.ColorMode();
			Set(cm, "_name", m[0]);
			Set(cm, "_paletteName", m[1]);
			if (m[2] != "") Set(cm, "_textureRamp", new Texture { name = m[2] });
			modes.Add(cm);
		}
		Set(mode, "colorMode", modes);
		// The list of names is made from the same modes, in the same order.
		Set(mode, "_colorModeList", modes.Select(m => m.name).ToList());
		return mode;
	}

	// The names of the character animation libraries: the player's graphic, the events' graphics,
	// the companions (named after their items) and the wanderers.
	static IEnumerable<string> CharacterNames()
	{
		// Collected in a set, so a name used by several events, items or wanderers gets a single
		// library.
		HashSet<string> names = new HashSet<string> { gameSystemData.data.defaultData.player.graphic.character_name };
		foreach (EventDataList list in eventDataObject.eventDataList)
			foreach (EventData e in list.eventData)
				foreach (EventPageData page in e.pages)
					if (page.graphic != null && !string.IsNullOrEmpty(page.graphic.character_name)) names.Add(page.graphic.character_name);
		foreach (Item item in itemData.items)
			if (item.ContainsTag("companion")) names.Add(item.name);
		foreach (string name in WandererNames) names.Add(name);
		// The player's graphic name could be null or empty, and neither should become a library.
		names.Remove(null);
		names.Remove("");
		return names;
	}

	/// <summary>
	/// These get libraries even if no event shows them. Two of them, "slime" and "bat", are also
	/// the names the golem's spawns use.
	/// </summary>
	static readonly string[] WandererNames = { "slime", "bat", "fairy" };

	// A character's library: one walking clip per direction, made from the blank art on request.
	static tk2dSpriteAnimation CharacterLibrary(string name, Transform parent)
	{
		tk2dSpriteAnimation library = Make<tk2dSpriteAnimation>(name, parent);
		library.blankClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		// GetClipByName is called only for its effect; the clips it returns are discarded.
		foreach (string clip in new[] { "Down", "Left", "Right", "Up" }) library.GetClipByName(clip);
		return library;
	}

	// A character on the map with its sprite on a child object.
	static TileMapCharacterController MapCharacter(string name, Transform parent, bool active = true)
	{
		// Companions pass active as false, and the player and events take the default of true.
		GameObject g = Obj(name, parent, active);
		TileMapCharacterController controller = Add<TileMapCharacterController>(g);
		controller.sprite = CharacterSprite(g);
		return controller;
	}

	static CharacterSprite CharacterSprite(GameObject g)
	{
		CharacterSprite sprite = Add<CharacterSprite>(g);
		// The sprite and its animator go on a child object named "Sprite"; the controller stays on
		// g.
		sprite.sprite = Sprite("Sprite", g.transform);
		sprite.spriteAnimator = Add<tk2dSpriteAnimator>(sprite.sprite.gameObject);
		sprite.tileCollection = tileCollection;
		return sprite;
	}

	static EventObject EventPrefab()
	{
		GameObject g = Prefab("Event");
		EventObject eventObject = Add<EventObject>(g);
		eventObject.controller = Add<TileMapCharacterController>(g);
		eventObject.characterMove = Add<TileMapCharacterMove>(g);
		eventObject.characterSprite = CharacterSprite(g);
		// The controller and the event object are linked both ways, and the controller shares the
		// event object's sprite.
		eventObject.controller.sprite = eventObject.characterSprite;
		eventObject.controller.eventObject = eventObject;
		return eventObject;
	}

	static PlayerChacterController BuildPlayer()
	{
		TileMapCharacterController controller = MapCharacter("Player", root);
		PlayerChacterController player = Add<PlayerChacterController>(controller.gameObject);
		player.controller = controller;
		player.usePotionSound = "Potion";
		// The body that the wanderers touch.
		controller.tag = "Player";
		BoxCollider2D body = Add<BoxCollider2D>(controller.gameObject);
		body.isTrigger = true;
		// A 0.14 square offset by 0.08 on both axes, so it spans about 0.01 to 0.15 from the
		// origin.
		body.size = new Vector2(0.14f, 0.14f);
		body.offset = new Vector2(0.08f, 0.08f);
		body.sharedMaterial = new PhysicsMaterial2D("Player");
		return player;
	}
}
