// The scene's battle side (see Scene.cs): the battle manager with the battle field, camera and
// player, the effect factory, and the prefabs that battles spawn by name through SpawnManager
// (enemies named after their character data, coins, globes, item bags, texts, effects).
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

static partial class Scene
{
	static SpawnManager spawnManager;

	static void BuildBattle()
	{
		spawnManager = Make<SpawnManager>("SpawnManager", root);
		spawnManager.prefabs = new List<SpawnObject>();

		BattleManager battle = Make<BattleManager>("BattleManager", root);
		battle.factory = Make<BattleEnemyFactory>("EnemyFactory", battle.transform);
		battle.factory.stateData = characterStateData;
		battle.factory.behaviourData = battleBehaviourData;
		battle.movementsData = movementsData;
		Set(battle, "_battleData", battleData);
		battle.battleWave.battleData = battleData;
		battle.battleWave.pack.battleData = battleData;
		battle.battleWave.pack.delay.time = 1f;
		battle.tick.time = 1f;
		// The field: a floor at y 0 between walls at x 0 and 10 (the code's fixed places: the centre
		// at half the width, entries from x -1 and 11, spawns at x 0 to 10 and up to y 7), the camera
		// over it.
		Set(battle, "_fieldMin", new Vector3(0f, 0f, 0f));
		Set(battle, "_fieldMax", new Vector3(10f, 6f, 0f));
		Set(battle, "_maxKnockbackPower", new Vector3(6f, 6f, 0f));
		Set(battle, "_pullTime", 0.3f);
		battle.cameraPosition = new Vector3(5f, 2.5f, -10f);
		battle.playerPosition = new Vector3(4f, 0f, 0f);
		battle.battleMusic = "battle";
		battle.startSound = "BattleStart";
		battle.endSound = "BattleEnd";
		battle.playerDeadSound = "PlayerDead";
		battle.enemyDeadSound = "EnemyDead";
		battle.damageSound = "Damage";
		battle.criticalDamageSound = "Critical";
		battle.finishSound = "Finish";
		battle.blockSound = "Block";
		battle.dodgeSound = "Dodge";
		battle.runSound = "Run";
		battle.coinGetSound = "Coin";
		battle.globeGetSound = "Globe";
		battle.itemBagGetSound = "ItemBag";
		battle.warpStartSound = "WarpStart";
		battle.warpEndSound = "WarpEnd";

		battle.battle = Obj("Battle", battle.transform, false);
		Transform field = battle.battle.transform;
		battle.battleFields = new List<BattleManager.BattleField>();
		foreach (string name in battleData.battleField.Select(f => f.field).Concat(new[] { "grassland" }).Distinct())
			battle.battleFields.Add(new BattleManager.BattleField { name = name, gameObject = Sprite("Field_" + name, field, "field_" + name).gameObject });
		battle.defaultBattleFiedName = "grassland";
		// The floor under the field, solid, on which drops come to rest (characters keep to the field
		// by their motor).
		BoxCollider2D floor = Make<BoxCollider2D>("Floor", field);
		floor.offset = new Vector2(5f, -0.5f);
		floor.size = new Vector2(20f, 1f);
		battle.enemysParent = Obj("Enemies", field).transform;
		battle.battleCameraPoint = Obj("CameraPoint", field).transform;
		battle.battleCameraPoint.position = battle.cameraPosition;
		// The camera follows the map player out of battle and the battle's point in battle.
		battle.battleCamera = mainCamera.transform.parent.gameObject;
		Add<FollowObject>(battle.battleCamera).target = mapPlayer.transform;
		FollowObject followBattle = Add<FollowObject>(battle.battleCamera);
		followBattle.target = battle.battleCameraPoint;
		followBattle.isEnabled = false;
		battle.player = BattlePlayer(field);
		battle.particle = Make<SimpleSpawn>("Particle", field);
		battle.particle.spawnName = "Gibs";
		battle.playerDeadEffect = Make<ProjectileShooter>("PlayerDeadEffect", field);
		battle.enemyDeadEffect = Make<ProjectileShooter>("EnemyDeadEffect", field);
		battle.battleEndItemMagnet = Make<ItemMagnet>("ItemMagnet", battle.player.transform);
		battle.battleEndItemMagnet.radius = 5f;
		battle.battleEndItemMagnet.power = 10f;
		battle.battleEndItemMagnet.layerMask = 1 << LayerMask.NameToLayer("Item");
		battle.skillManager = Make<SkillManager>("SkillManager", battle.transform);
		Set(battle, "_battleEffectManager", Make<BattleEffectManager>("BattleEffectManager", battle.transform));
		Set(battle, "_battleEffectFactory", EffectFactory(battle.transform));

		// The battle's display: the player's health, level and skills.
		battle.UI = Obj("BattleUI", uiManager.transform, false);
		UICharacter hud = Make<UICharacter>("PlayerHUD", battle.UI.transform);
		hud.character = battle.player;
		hud.healthBar = Add<tk2dUIProgressBar>(hud.gameObject);
		hud.healthText = Text("Health", hud.transform);
		hud.levelText = Text("Level", hud.transform);
		hud.skills = new UICharacterSkill[0];
		hud.movementPower = new GameObject[0];

		// The level-up effect on the battle player.
		LevelUp levelUp = Make<LevelUp>("LevelUp", battle.player.transform);
		levelUp.blink = battle.player.characterSprite.blink;
		levelUp.soundName = "LevelUp";
		levelUp.timer.time = 1f;
		levelUp.onEnable = false;
		playerManager.levelUpEffect = levelUp;

		// The area outside which characters fall dead, and its timed inner edge.
		KillArea killArea = Make<KillArea>("KillArea", field);
		Set(killArea, "minPoint", Point("Min", killArea.transform, new Vector3(-4f, -3f, 0f)));
		Set(killArea, "maxPoint", Point("Max", killArea.transform, new Vector3(14f, 10f, 0f)));
		Set(killArea, "timerMinPoint", Point("TimerMin", killArea.transform, new Vector3(-2f, -2f, 0f)));
		Set(killArea, "timerMaxPoint", Point("TimerMax", killArea.transform, new Vector3(12f, 8f, 0f)));

		Make<MovementsManager>("MovementsManager", root);
		VersusManager versus = Make<VersusManager>("VersusManager", root);
		versus.data = new List<VersusManager.Data>
		{
			new VersusManager.Data { tag = "Player", foeTag = "Enemy", foeLayer = 1 << LayerMask.NameToLayer("EnemyBody") },
			new VersusManager.Data { tag = "Enemy", foeTag = "Player", foeLayer = 1 << LayerMask.NameToLayer("Player") },
		};

		BuildSpawnPrefabs();
		BuildSkills(battle);
		BuildWanderers();
	}

	static Transform Point(string name, Transform parent, Vector3 position)
	{
		Transform t = Obj(name, parent).transform;
		t.position = position;
		return t;
	}

	// Wanderers: characters that appear around the player on the field map; a monster starts a
	// battle when it touches the player, a fairy heals.
	static void BuildWanderers()
	{
		WandererManager manager = Make<WandererManager>("WandererManager", root);
		Set(manager, "player", mapPlayer.controller);
		Set(manager, "minDelay", 3f);
		Set(manager, "maxDelay", 6f);
		Set(manager, "minEncounterDelay", 1f);
		Set(manager, "maxEncounterDelay", 2f);
		Set(manager, "encounter", 0.5f);
		Set(manager, "time", 10f);
		Set(manager, "min", 1);
		Set(manager, "max", 2);
		Set(manager, "minPosition", 0.32f);
		Set(manager, "maxPosition", 0.64f);
		Set(manager, "maxLevel", 99);
		Set(manager, "randomMinLevel", -1);
		Set(manager, "randomMaxLevel", 2);
		Set(manager, "wandererSpawnSound", "Wanderer");
		Set(manager, "dogSound", "Bark");
		Get<Timer>(manager, "dogTimer").time = 0.5f;
		WandererManager.TypeData types = new WandererManager.TypeData();
		List<WandererManager.TypeData.Data> data = new List<WandererManager.TypeData.Data>();
		foreach (string[] w in Wanderers)
		{
			WandererManager.TypeData.Data d = new WandererManager.TypeData.Data { name = w[0], type = (Wanderer.Type)Enum.Parse(typeof(Wanderer.Type), w[1]), weight = float.Parse(w[2]) };
			Set(d, "animation", new List<string> { w[0] });
			data.Add(d);
		}
		Set(types, "data", data);
		Set(manager, "typeData", types);

		GameObject wanderer = SpawnRoot("Wanderer");
		wanderer.tag = "Wander";
		Wanderer script = Add<Wanderer>(wanderer);
		script.sprite = Add<tk2dSprite>(wanderer);
		script.spriteAnimator = Add<tk2dSpriteAnimator>(wanderer);
		script.changeDirectionTimer.time = 1f;
		script.timer.time = 0.5f;
		script.speed = 0.3f;
		script.troopID = 1;
		BoxCollider2D collider = Add<BoxCollider2D>(wanderer);
		collider.isTrigger = true;
		collider.size = new Vector2(0.14f, 0.14f);
		collider.sharedMaterial = new PhysicsMaterial2D("Wanderer");
		SpawnPrefab(wanderer);
	}

	// The wanderers: animation library name, type, weight.
	static readonly string[][] Wanderers = { new[] { "slime", "Monster", "3" }, new[] { "bat", "Monster", "2" }, new[] { "fairy", "Fairy", "1" } };

	static CharacterBehavior BattlePlayer(Transform field)
	{
		CharacterBehavior player = BattleCharacter(Obj("BattlePlayer", field), "Player", "player");
		player.transform.position = new Vector3(4f, 0f, 0f);
		PlayerBattleController controller = Add<PlayerBattleController>(player.gameObject);
		controller.player = player;
		controller.characterMotor = player.motor;
		// The weapon turns (the skills roll and tilt it, and may show another sprite on it for a
		// while), and a dodge shakes a shadow of the body.
		player.battleWeapon.sprite.SetSprite("weapon");
		player.battleWeapon.swing = Add<WeaponSwing>(player.battleWeapon.gameObject);
		Dodge(player.gameObject, player.characterSprite.sprite.transform, "player", player.characterSprite);
		return player;
	}

	// A dodge effect on g, heard from characterSprite: for 0.3 s it shakes a shadow (a sprite
	// under shadowParent, hidden until then).
	static BattleEffectDodge Dodge(GameObject g, Transform shadowParent, string sprite, BattleCharacterSprite characterSprite)
	{
		BattleEffectDodge dodge = Add<BattleEffectDodge>(g);
		Set(dodge, "target", Sprite("DodgeShadow", shadowParent, sprite, false).transform);
		Set(dodge, "characterSprite", characterSprite);
		Get<Timer>(dodge, "timer").time = 0.3f;
		return dodge;
	}

	// A character of the battle: behaviour, motor and body with its hit collider (the body's
	// script hears the hits and the kill area kills it off the field; neither for a shadow of the
	// player that can't be hit), its sprite on a child, and its weapon's collider.
	static CharacterBehavior BattleCharacter(GameObject g, string tag, string sprite, bool hittable = true)
	{
		g.tag = tag;
		string layer = tag == "Player" ? "Player" : "EnemyBody";
		g.layer = LayerMask.NameToLayer(layer);
		Add<Rigidbody2D>(g).fixedAngle = true;
		CharacterBehavior behavior = Add<CharacterBehavior>(g);
		behavior.motor = Add<CharacterMotor>(g);
		BattleCharacterSprite characterSprite = Add<BattleCharacterSprite>(g);
		characterSprite.sprite = Sprite("Sprite", g.transform, sprite);
		characterSprite.sprite.tag = tag;
		characterSprite.sprite.gameObject.layer = g.layer;
		// The layer the body goes back to after a time on the invincible layer.
		characterSprite.normalLayer = layer;
		characterSprite.animator = Add<tk2dSpriteAnimator>(characterSprite.sprite.gameObject);
		characterSprite.animator.Library = CharacterLibrary(sprite, characterSprite.sprite.transform);
		if (hittable)
		{
			BoxCollider2D body = Add<BoxCollider2D>(characterSprite.sprite.gameObject);
			body.isTrigger = true;
			body.size = new Vector2(0.3f, 0.3f);
			body.offset = new Vector2(0f, 0.15f);
			body.sharedMaterial = new PhysicsMaterial2D("Body");
		}
		characterSprite.motor = behavior.motor;
		characterSprite.attachPoint = Add<tk2dSpriteAttachPoint>(characterSprite.sprite.gameObject);
		characterSprite.blink = Add<BlinkObject>(characterSprite.sprite.gameObject);
		characterSprite.blink.targetSprites = new[] { characterSprite.sprite };
		characterSprite.blink.targetObjects = new GameObject[0];
		behavior.characterSprite = characterSprite;
		// The equipment drawn over the body.
		EquipmentsSprites equipment = Make<EquipmentsSprites>("Equipment", characterSprite.sprite.transform);
		equipment.character = behavior;
		equipment.characterSprite = characterSprite;
		equipment.weaponSprite = Sprite("WeaponSprite", equipment.transform);
		equipment.shieldSprite = Sprite("ShieldSprite", equipment.transform);
		equipment.helmSprite = Sprite("HelmSprite", equipment.transform);
		equipment.armorSprite = Sprite("ArmorSprite", equipment.transform);
		equipment.bootsSprite = Sprite("BootsSprite", equipment.transform);
		equipment.armor = Add<ArmorSprite>(equipment.armorSprite.gameObject);
		equipment.armor.characterSprite = characterSprite.sprite;
		equipment.armor.armorSprite = equipment.armorSprite;
		equipment.boots = Add<ArmorSprite>(equipment.bootsSprite.gameObject);
		equipment.boots.characterSprite = characterSprite.sprite;
		equipment.boots.armorSprite = equipment.bootsSprite;
		equipment.armorSprites = Add<ArmorSprites>(equipment.gameObject);
		equipment.armorSprites.armor = equipment.armor;
		equipment.armorSprites.boots = equipment.boots;
		characterSprite.equipmentsSprites = equipment;
		if (hittable)
		{
			CharacterColliderEvent hits = Add<CharacterColliderEvent>(g);
			hits.characterBehavior = behavior;
			hits.weaponHitDelay.time = 0.1f;
			hits.projectileHitDelay.time = 0.1f;
			// It dies when it leaves the field (KillArea).
			Add<KillAreaObject>(g).characterBehavior = behavior;
		}
		BattleWeapon weapon = Make<BattleWeapon>("Weapon", g.transform);
		weapon.tag = tag;
		weapon.characterBehavior = behavior;
		weapon.sprite = Add<tk2dSprite>(weapon.gameObject);
		BoxCollider2D blade = Add<BoxCollider2D>(weapon.gameObject);
		blade.isTrigger = true;
		blade.size = new Vector2(0.2f, 0.2f);
		blade.offset = new Vector2(0.2f, 0.15f);
		blade.sharedMaterial = new PhysicsMaterial2D("Weapons");
		behavior.battleWeapon = weapon;
		return behavior;
	}

	// The effects of hits, kills and warps: shooters of the battle effects (the art is blank, so
	// they carry no projectiles and show nothing).
	static BattleEffectFactory EffectFactory(Transform parent)
	{
		BattleEffectFactory factory = Make<BattleEffectFactory>("BattleEffectFactory", parent);
		foreach (FieldInfo f in typeof(BattleEffectFactory).GetFields(BindingFlags.Instance | BindingFlags.Public))
		{
			if (f.FieldType == typeof(ProjectileShooter))
			{
				ProjectileShooter shooter = Make<ProjectileShooter>(f.Name, factory.transform);
				f.SetValue(factory, shooter);
				FieldInfo sprite = typeof(BattleEffectFactory).GetField(f.Name + "Sprite") ?? typeof(BattleEffectFactory).GetField(f.Name.Replace("Effect", "") + "Sprite");
				if (sprite != null)
				{
					ProjectileShooterSetSprite setSprite = Add<ProjectileShooterSetSprite>(shooter.gameObject);
					setSprite.projectileShooter = shooter;
					setSprite.spriteData = new[] { new ProjectileShooterSetSprite.SpriteData { name = f.Name, animationName = f.Name, weight = 1f } };
					sprite.SetValue(factory, setSprite);
				}
			}
		}
		factory.rain = Sprite("Rain", factory.transform, "rain", false).gameObject;
		factory.flashSprite = Sprite("Flash", factory.transform, "white", false);
		factory.flash = Add<BlinkObject>(factory.gameObject);
		factory.flash.targetSprites = new[] { factory.flashSprite };
		factory.flash.targetObjects = new[] { factory.flashSprite.gameObject };
		return factory;
	}

	// ---- prefabs spawned by name ----

	static void BuildSpawnPrefabs()
	{
		// One enemy per character of the character data that is not the player.
		foreach (CharacterState state in characterStateData.data)
			if (state.name != "player") SpawnPrefab(EnemyPrefab(state));

		GameObject coin = SpawnRoot("Coin");
		Add<Rigidbody2D>(coin);
		CircleCollider2D coinCollider = Add<CircleCollider2D>(coin);
		// Solid, so that it comes to rest on the field's floor (the player's trigger still takes it).
		coinCollider.radius = 0.08f;
		coinCollider.sharedMaterial = new PhysicsMaterial2D("Coin");
		Coin c = Add<Coin>(coin);
		c.sprite = Add<tk2dSprite>(coin);
		c.sprite.SetSprite("coin");
		c.spriteAnimator = Add<tk2dSpriteAnimator>(coin);
		c.life.time = 10f;
		c.changeLayerTime.time = 0.5f;
		SpawnPrefab(coin);

		Globe globe = Pickup<GlobeSpawn, Globe>("Globe");
		globe.globeCircle = Sprite("Circle", globe.transform, "globe_circle").gameObject;
		Sprite("Sprite", globe.transform, "globe");
		SpawnPrefab(globe.gameObject);

		ItemBag bag = Pickup<ItemBagSpawn, ItemBag>("ItemBag");
		Sprite("Sprite", bag.transform, "itembag");
		SpawnPrefab(bag.gameObject);

		GameObject text = SpawnRoot("BattleText");
		BattleText battleText = Add<BattleText>(text);
		battleText.textMesh = Add<tk2dTextMesh>(text);
		battleText.speed = 0.5f;
		battleText.timer.time = 1f;
		battleText.fadeStartTimer.time = 0.5f;
		battleText.fadeTimer.time = 0.5f;
		SpawnPrefab(text);

		GameObject spawnPoint = SpawnRoot("SpawnPoint");
		Add<BattleSpawnPoint>(spawnPoint).delay.time = 0.5f;
		SpawnPrefab(spawnPoint);

		GameObject gibs = SpawnRoot("Gibs");
		Add<Rigidbody2D>(gibs);
		Add<tk2dSprite>(gibs).SetSprite("gibs");
		SpawnPrefab(gibs);

		SpawnPrefab(SpriteEffect<DeadEffect>("DeadEffect"));
		SpawnPrefab(SpriteEffect<BattleEffectItemGet>("ItemGetEffect"));
		SpawnPrefab(SpriteEffect<BattleEffectShield>("BlockEffect"));
		GameObject effectSprite = SpawnRoot("BattleEffectSprite");
		Add<BattleEffectSprite>(effectSprite);
		Add<tk2dSprite>(effectSprite);
		Add<tk2dSpriteAnimator>(effectSprite);
		SpawnPrefab(effectSprite);
	}

	// A pickup named name (also its collider's material) and the spawn that drops it (name +
	// "Spawn", giving way to it after 0.2 s); the pickup, its script T lasting 10 s, is left for
	// the caller to draw and list. It floats in the field (it sinks by itself, so no gravity), on
	// the item layer that the battle's end magnet pulls; tagged as the player, the only one whose
	// colliders take it.
	static T Pickup<TSpawn, T>(string name) where TSpawn : Component where T : Component
	{
		GameObject spawn = SpawnRoot(name + "Spawn");
		Get<Timer>(Add<TSpawn>(spawn), "timer").time = 0.2f;
		Add<Rigidbody2D>(spawn);
		SpawnPrefab(spawn);

		GameObject g = SpawnRoot(name);
		g.tag = "Player";
		g.layer = LayerMask.NameToLayer("Item");
		Add<Rigidbody2D>(g).gravityScale = 0f;
		CircleCollider2D collider = Add<CircleCollider2D>(g);
		collider.radius = 0.1f;
		collider.isTrigger = true;
		collider.sharedMaterial = new PhysicsMaterial2D(name);
		T pickup = Add<T>(g);
		Get<Timer>(pickup, "life").time = 10f;
		return pickup;
	}

	static GameObject SpriteEffect<T>(string name) where T : Component
	{
		GameObject g = SpawnRoot(name);
		Add<tk2dSprite>(g);
		Add<T>(g);
		return g;
	}

	static GameObject EnemyPrefab(CharacterState state)
	{
		GameObject g = SpawnRoot(state.name);
		CharacterBehavior enemy = BattleCharacter(g, "Enemy", state.sprite);
		enemy.battleBehaviour = Add<BattleBehaviour>(g);
		// The enemy's weapon state, added to its own on a weapon hit (one with no damage deals none).
		enemy.weapon = characterStateData.GetSkillData("enemy_weapon");
		Add<Enemy>(g);
		EnemySkills(enemy);
		return g;
	}

	static GameObject SpawnRoot(string name)
	{
		GameObject g = Prefab(name);
		Add<SpawnObject>(g);
		return g;
	}

	static void SpawnPrefab(GameObject prefab)
	{
		AutoWire(prefab);
		spawnManager.prefabs.Add(prefab.GetComponent<SpawnObject>());
	}

	// A prefab's own references, as the prefab asset holds them: each empty inspector field of a
	// game script that names a component type gets the one component of that type in the prefab
	// (on the same object first). A prefab can refer to nothing outside itself, so the fields that
	// name something else are left as they are: a place (a Transform), the character acted on
	// (target, player) and the prefab an effect spawns (ActiveSkillEffect.spawnObject).
	static void AutoWire(GameObject prefab)
	{
		Component[] all = prefab.GetComponentsInChildren<Component>(true);
		foreach (Component c in all)
		{
			if (!(c is MonoBehaviour) || c.GetType().Namespace != null) continue;
			for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			{
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || !typeof(Component).IsAssignableFrom(f.FieldType)) continue;
					if (f.FieldType == typeof(Transform) || f.Name == "target" || f.Name == "player" || (c is ActiveSkillEffect && f.Name == "spawnObject")) continue;
					if (!f.IsPublic && !f.IsDefined(typeof(SerializeField), true)) continue;
					if ((UnityEngine.Object)f.GetValue(c) != null) continue;
					Component[] candidates = all.Where(o => f.FieldType.IsInstanceOfType(o)).ToArray();
					Component found = candidates.FirstOrDefault(o => o.gameObject == c.gameObject);
					if (found == null && candidates.Length == 1) found = candidates[0];
					if (found != null && found != c) f.SetValue(c, found);
				}
			}
		}
	}
}
