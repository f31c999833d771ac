// The scene's skills (see Scene.cs): the skill objects PlayerManager copies onto the battle
// player, one per item that gives one (the skill items, and the flail among the weapons), named
// after the item and waiting inactive under PlayerManager; and the prefabs their skills spawn by
// name through SpawnManager (the dragon, the knight, the titan fist, the dog, the flail, the field
// shooter and the projectiles). The skills take their numbers from the skill data by name.
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

static partial class Scene
{
	static void BuildSkills(BattleManager battle)
	{
		CharacterBehavior player = battle.player;
		playerManager.skillObjects = new List<GameObject>();
		GameObject fire = ProjectilePrefab("Fire");
		GameObject shockwave = ProjectilePrefab("Shockwave");

		// Firewall: each use turns on (or off) walls of fire sweeping in from the field's edge.
		ActiveSkill firewall = SkillObject("firewall", "firewall");
		Firewall wall = Add<Firewall>(firewall.gameObject);
		wall.activeSkill = firewall;
		wall.shooter = SkillShooter("Shooter", firewall.transform, player.transform, "firewall", fire, 1.5f);
		wall.shooter.movementsName = "straight";
		wall.delay.time = 1f;
		wall.column = 2;
		wall.offset = new Vector3(0f, 0.3f, 0f);
		wall.autoDirection = true;
		wall.sound = "Firewall";

		// Dragon breath: a dragon flies in behind the player and breathes burning fire.
		ActiveSkill dragonBreath = SkillObject("dragon_breath", "dragon_breath");
		ActiveSkillSpecial dragon = Add<ActiveSkillSpecial>(dragonBreath.gameObject);
		dragon.activeSkill = dragonBreath;
		dragon.dragonBreath = true;
		SpawnPrefab(DragonPrefab(fire));

		// Knight move: a knight runs across the field, striking at its start and at the wall.
		ActiveSkill knightMove = SkillObject("knight_move", "knight_move");
		ActiveSkillSpecial knight = Add<ActiveSkillSpecial>(knightMove.gameObject);
		knight.activeSkill = knightMove;
		knight.knightSkill = true;
		knight.animationName = "knight";
		SpawnPrefab(KnightPrefab(shockwave));

		// Field shooter: a sweep of shock waves along the ground, column by column.
		ActiveSkill fieldShooter = SkillObject("field_shooter", "field_shooter");
		ActiveSkillFieldShooter field = Add<ActiveSkillFieldShooter>(fieldShooter.gameObject);
		field.activeSkill = fieldShooter;
		field.createNewField = true;
		field.fieldSetShooter = Add<FieldShooterSetShooter>(fieldShooter.gameObject);
		field.fieldSetShooter.fieldCount = 4;
		GameObject fieldPrefab = FieldShooterPrefab(shockwave);
		field.fieldShooter = fieldPrefab.GetComponent<FieldShooter>();
		SpawnPrefab(fieldPrefab);

		// New titan fist: a fist drops on the player's column three times, each landing sending
		// shock waves both ways and a rock.
		ActiveSkill newTitanFist = SkillObject("new_titanfist", "new_titanfist");
		ActiveSkillSpecial titan = Add<ActiveSkillSpecial>(newTitanFist.gameObject);
		titan.activeSkill = newTitanFist;
		titan.newTitanFist = true;
		titan.titanFistGroundPound = SkillShooter("GroundPound", newTitanFist.transform, player.transform, "new_titanfist", shockwave, 0.5f);
		titan.titanFistGroundPound.movementsName = "straight";
		titan.titanFistGroundPound.count = 2;
		titan.titanFistGroundPound.angle = 180f;
		titan.titanFistGroundPound.transform.localEulerAngles = new Vector3(0f, 0f, 90f);
		// The rock is put on the ground under the fist, in the battle field's own coordinates.
		titan.titanFistRock = SkillShooter("TitanFistRock", battle.battle.transform, player.transform, "new_titanfist", shockwave, 0.5f);
		TitanFistPrefab();

		// Wanko: a dog that follows the player and barks; each use sends it to bite the closest
		// enemy, or calls it back.
		ActiveSkill wanko = SkillObject("wanko", "");
		wanko.cooldown.time = 1f;
		ActiveSkillSpecial2 dog = Add<ActiveSkillSpecial2>(wanko.gameObject);
		dog.activeSkill = wanko;
		dog.wanko = true;
		SpawnPrefab(WankoPrefab());

		// Headbutt and trample: hits with the head jumping up into an enemy and with the feet
		// landing on one, as many in a row as the item allows before touching the ground.
		GameObject headbuttObject = PassiveSkillObject("headbutt", new Vector2(0f, 0.33f));
		Headbutt headbutt = Add<Headbutt>(headbuttObject);
		headbutt.characterBehavior = player;
		headbutt.motor = player.motor;
		headbutt.state = characterStateData.GetSkillData("headbutt");
		headbutt.headbuttCount = characterStateData.GetEquipmentData("headbutt").headbuttCount;
		GameObject trampleObject = PassiveSkillObject("trample", new Vector2(0f, -0.02f));
		Trample trample = Add<Trample>(trampleObject);
		trample.characterBehavior = player;
		trample.motor = player.motor;
		trample.state = characterStateData.GetSkillData("trample");
		trample.trampleCount = characterStateData.GetEquipmentData("trample").trampleCount;

		// The flail (a weapon): swung round the player from the start of each battle.
		GameObject flail = SkillItemObject("flail");
		SkillFlail skillFlail = Add<SkillFlail>(flail);
		Set(skillFlail, "autoStart", true);
		Set(skillFlail, "stateName", "flail");
		Set(skillFlail, "characterBehavior", player);
		SpawnPrefab(FlailPrefab());
	}

	// The object of an item's skill, on the player's side.
	static GameObject SkillItemObject(string item)
	{
		GameObject g = Obj(item, playerManager.transform, false);
		g.tag = "Player";
		playerManager.skillObjects.Add(g);
		return g;
	}

	// An active skill whose cooldown and time come from the skill data row named state.
	static ActiveSkill SkillObject(string item, string state)
	{
		ActiveSkill skill = Add<ActiveSkill>(SkillItemObject(item));
		skill.mainStateName = state;
		return skill;
	}

	// A passive hit: a trigger on the player's body, named by its material.
	static GameObject PassiveSkillObject(string item, Vector2 offset)
	{
		GameObject g = SkillItemObject(item);
		g.layer = LayerMask.NameToLayer("Player");
		BoxCollider2D collider = Add<BoxCollider2D>(g);
		collider.isTrigger = true;
		collider.size = new Vector2(0.3f, 0.06f);
		collider.offset = offset;
		collider.sharedMaterial = new PhysicsMaterial2D(char.ToUpper(item[0]) + item.Substring(1));
		return g;
	}

	// A shooter of a skill's projectiles for the character shooter: they take the skill data row
	// named state and live life seconds.
	static ProjectileShooter SkillShooter(string name, Transform parent, Transform shooter, string state, GameObject projectile, float life)
	{
		ProjectileShooter s = Make<ProjectileShooter>(name, parent);
		s.tag = "Player";
		s.shooter = shooter;
		s.projectilePrefabs = new[] { projectile };
		s.autoShootTimer.time = 0.25f;
		ProjectileShooterSetValue setValue = Add<ProjectileShooterSetValue>(s.gameObject);
		setValue.projectileShooter = s;
		setValue.stateName = state;
		setValue.values.life = life;
		setValue.values.speedScale = 0.5f;
		setValue.values.throughEnemies.pierce = 2;
		return s;
	}

	// A projectile: a trigger of the Projectile material that its movements carry.
	static GameObject ProjectilePrefab(string name)
	{
		GameObject g = SpawnRoot(name);
		g.layer = LayerMask.NameToLayer("Projectile");
		Add<Projectile>(g);
		Add<ColliderType>(g);
		Add<MovementsObject>(g);
		Add<tk2dSprite>(g).SetSprite(name.ToLower());
		BoxCollider2D collider = Add<BoxCollider2D>(g);
		collider.isTrigger = true;
		collider.size = new Vector2(0.2f, 0.3f);
		collider.sharedMaterial = new PhysicsMaterial2D("Projectile");
		SpawnPrefab(g);
		return g;
	}

	static GameObject DragonPrefab(GameObject fire)
	{
		GameObject g = SpawnRoot("Dragon");
		g.tag = "Player";
		DragonBreath dragon = Add<DragonBreath>(g);
		dragon.sprite = Add<tk2dSprite>(g);
		dragon.breathSound = "DragonBreath";
		dragon.projectileShooter = SkillShooter("Breath", g.transform, null, "dragon_breath", fire, 1f);
		dragon.projectileShooter2 = SkillShooter("BreathUp", g.transform, null, "dragon_breath", fire, 1f);
		foreach (ProjectileShooter s in new[] { dragon.projectileShooter, dragon.projectileShooter2 })
		{
			s.movementsName = "straight";
			s.count = 3;
			s.angle = 10f;
		}
		// The breath sets the burning state on the enemies it hits.
		dragon.stateEffect = Add<PassiveSkillShooterStateEffect>(g);
		dragon.stateEffect.shooter = new List<ProjectileShooter> { dragon.projectileShooter, dragon.projectileShooter2 };
		dragon.stateEffect.stateName = "burning";
		dragon.stateEffect.targetIsEnemy = true;
		return g;
	}

	// The knight: a character of its own (stats from the skill data's knight_move_character row)
	// that its motor runs along the ground.
	static GameObject KnightPrefab(GameObject shockwave)
	{
		GameObject g = SpawnRoot("KnightSkill");
		g.tag = "Player";
		Add<Rigidbody2D>(g).fixedAngle = true;
		CharacterBehavior behavior = Add<CharacterBehavior>(g);
		behavior.motor = Add<CharacterMotor>(g);
		KnightMove knight = Add<KnightMove>(g);
		knight.sprite = Sprite("Sprite", g.transform, "knight");
		knight.spriteAnimator = Add<tk2dSpriteAnimator>(knight.sprite.gameObject);
		tk2dSpriteAnimation library = Make<tk2dSpriteAnimation>("knight", g.transform);
		library.blankClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		knight.spriteAnimation = new List<tk2dSpriteAnimation> { library };
		knight.projectileShooter = SkillShooter("SwordFlash", g.transform, null, "knight_move", shockwave, 0.3f);
		knight.projectileShooterSetValue = knight.projectileShooter.GetComponent<ProjectileShooterSetValue>();
		knight.speed = 1f;
		return g;
	}

	static GameObject FieldShooterPrefab(GameObject shockwave)
	{
		GameObject g = SpawnRoot("FieldShooter");
		FieldShooter field = Add<FieldShooter>(g);
		field.shooter = SkillShooter("Shooter", g.transform, null, "field_shooter", shockwave, 0.4f);
		field.delay.time = 0.15f;
		field.offset = new Vector2(1f, 0.15f);
		field.fieldOffset = 1;
		return g;
	}

	// The fist: it hits as it drops (a projectile that outlives its hits). Wired by hand: its
	// effect spawns nothing and its projectile's shooter is the caster.
	static void TitanFistPrefab()
	{
		GameObject g = SpawnRoot("TitanFist");
		g.tag = "Player";
		g.layer = LayerMask.NameToLayer("Projectile");
		NewTitanFist fist = Add<NewTitanFist>(g);
		fist.projectile = Add<Projectile>(g);
		fist.projectile.invulnerable = true;
		Add<ColliderType>(g);
		Set(fist, "spawnObject", g.GetComponent<SpawnObject>());
		Set(fist, "sprite", Add<tk2dSprite>(g));
		fist.projectile.GetComponent<tk2dSprite>().SetSprite("titanfist");
		BoxCollider2D collider = Add<BoxCollider2D>(g);
		collider.isTrigger = true;
		collider.size = new Vector2(0.4f, 0.4f);
		collider.sharedMaterial = new PhysicsMaterial2D("Projectile");
		fist.skillEffect = Add<ActiveSkillEffect>(g);
		fist.skillEffect.useSound = "TitanFist";
		fist.start = 3f;
		fist.end = 0.2f;
		spawnManager.prefabs.Add(g.GetComponent<SpawnObject>());
	}

	static GameObject WankoPrefab()
	{
		GameObject g = SpawnRoot("Wanko");
		Wanko wanko = Add<Wanko>(g);
		Add<tk2dSprite>(g).SetSprite("wanko");
		wanko.animator = Add<tk2dSpriteAnimator>(g);
		wanko.animator.Library = Make<tk2dSpriteAnimation>("wanko", g.transform);
		wanko.animator.Library.blankClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		wanko.movementSpeed = 2f;
		wanko.offset = new Vector3(0.3f, 0.2f, 0f);
		wanko.barkingOffset = new Vector3(0.3f, 0.4f, 0f);
		wanko.bitingOffset = new Vector3(0.2f, 0f, 0f);
		wanko.barkingTimer.time = 5f;
		wanko.barkingLevelUpTimer.time = 1f;
		wanko.biteLevelUpTimer.time = 1f;
		wanko.biteWaitTimer.time = 0.5f;
		wanko.itemDropTimer.time = 1f;
		wanko.dropGlobeTimer.time = 10f;
		return g;
	}

	// The flail: a chain of links round the player with a head that hits.
	static GameObject FlailPrefab()
	{
		GameObject g = SpawnRoot("Flail");
		g.tag = "Player";
		Flail flail = Add<Flail>(g);
		GameObject head = Sprite("Head", g.transform, "flail_head").gameObject;
		head.layer = LayerMask.NameToLayer("Projectile");
		Projectile projectile = Add<Projectile>(head);
		projectile.invulnerable = true;
		Add<ColliderType>(head);
		CircleCollider2D collider = Add<CircleCollider2D>(head);
		collider.isTrigger = true;
		collider.radius = 0.1f;
		collider.sharedMaterial = new PhysicsMaterial2D("Projectile");
		Set(flail, "head", head);
		Set(flail, "chain", Enumerable.Range(0, 4).Select(i => Sprite("Chain" + i, g.transform, "flail_chain").gameObject).ToList());
		flail.rotationSpeed = 360f;
		((Timer)typeof(Flail).GetField("timer", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).GetValue(flail)).time = 0.5f;
		return g;
	}
}
