// The scene's skills (see Scene.cs): the skill objects PlayerManager copies onto the battle
// player, one per item that gives one (the skill items, and the weapons: the flail by itself, the
// others' specials from a skill slot), named after the item and waiting inactive under
// PlayerManager; and the prefabs their skills spawn by name through SpawnManager (the dragon, the
// knight, the titan fist, the dog, the flail, the field shooter, the umbrella, the mirror image,
// the shining sword, the lift, the seed, the dagger and the projectiles). The skills take their
// numbers from the skill data by name.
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
		Special("dragon_breath", "dragon_breath").dragonBreath = true;
		SpawnPrefab(DragonPrefab(fire));

		// Knight move: a knight runs across the field, striking at its start and at the wall.
		ActiveSkillSpecial knight = Special("knight_move", "knight_move");
		knight.knightSkill = true;
		knight.animationName = "knight";
		SpawnPrefab(KnightPrefab(shockwave));

		// Field shooter: a sweep of shock waves along the ground, column by column.
		ActiveSkill fieldShooter = SkillObject("field_shooter", "field_shooter");
		ActiveSkillFieldShooter field = Add<ActiveSkillFieldShooter>(fieldShooter.gameObject);
		field.activeSkill = fieldShooter;
		field.createNewField = true;
		field.fieldSetShooter = Add<FieldShooterSetShooter>(fieldShooter.gameObject);
		// A column for each unit of the field's width.
		field.fieldSetShooter.fieldCount = 10;
		GameObject fieldPrefab = FieldShooterPrefab();
		field.fieldShooter = fieldPrefab.GetComponent<FieldShooter>();
		SpawnPrefab(fieldPrefab);

		// New titan fist: a fist drops on the player's column three times, each landing sending
		// shock waves both ways and a rock.
		ActiveSkillSpecial titan = Special("new_titanfist", "new_titanfist");
		titan.newTitanFist = true;
		titan.titanFistGroundPound = BothWays("GroundPound", titan.activeSkill, player, shockwave);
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
		GameObject headbuttObject = PassiveSkillObject("headbutt", "Head-butt", new Vector2(0f, 0.33f));
		Headbutt headbutt = Add<Headbutt>(headbuttObject);
		headbutt.characterBehavior = player;
		headbutt.motor = player.motor;
		headbutt.state = characterStateData.GetSkillData("headbutt");
		headbutt.headbuttCount = characterStateData.GetEquipmentData("headbutt").headbuttCount;
		GameObject trampleObject = PassiveSkillObject("trample", "Trample", new Vector2(0f, -0.02f));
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

		// The weapons whose special is used from a skill slot (items tagged weapon and activeskill).
		// The umbrella: it walks in from the field's edge and fights on its own, the stronger the
		// longer the skill charged (a level for each charge).
		ActiveSkill umbrellaSkill = SkillObject("umbrella", "special_umbrella");
		umbrellaSkill.autoCharge = true;
		umbrellaSkill.chargeTime.time = 1.5f;
		umbrellaSkill.maxChargePower = 3;
		umbrellaSkill.chargeStateNames = Enumerable.Range(1, 4).Select(i => "special_umbrella_level_" + i).ToList();
		ActiveSkillSpecial2 umbrella = Add<ActiveSkillSpecial2>(umbrellaSkill.gameObject);
		umbrella.activeSkill = umbrellaSkill;
		umbrella.umbrella = true;
		// At level 2 each swing ends in a burst of magic where the umbrella stands.
		umbrella.umbrellaMagicShooter = BothWays("UmbrellaMagic", umbrellaSkill, player, shockwave);
		// Held, the umbrella shields the player, the more the higher its charge.
		PassiveSkillChargeStateEffect guard = Add<PassiveSkillChargeStateEffect>(umbrellaSkill.gameObject);
		guard.activeSkill = umbrellaSkill;
		guard.procCoefficient = 1f;
		guard.stateNames = Enumerable.Range(1, 4).Select(i => "umbrella_guard_" + i).ToList();
		guard.delay.time = 0.5f;
		SpawnPrefab(UmbrellaPrefab());

		// The titan fist: a fist punches in from one edge of the field three times, then one from
		// the other.
		Special("titanfist", "titanfist").titanFist = true;

		// The mirage sword: a mirror image of the player walks the field swinging the player's
		// weapon; when it fades it leaves shock waves behind.
		ActiveSkillSpecial mirage = Special("mirage_sword", "mirage_sword");
		mirage.mirageSword = true;
		mirage.mirageShooter = BothWays("MirageShooter", mirage.activeSkill, player, shockwave);
		SpawnPrefab(MirageSwordPrefab());

		// The shine sword: a sword drops from above onto the player's place, and the player's own
		// weapon grows into a shining sword that tilts down; when it ends, it flashes and sends
		// shock waves both ways.
		ActiveSkillSpecial shine = Special("shine_sword", "shinesword");
		shine.shineSword = true;
		shine.shineSword2 = true;
		shine.scalingTime.time = 0.3f;
		shine.scalingEaseType = EaserEase.OutBack;
		shine.rotateTime.time = 0.3f;
		shine.rotateEaseType = EaserEase.InSine;
		shine.shinigEffect = Make<ActiveSkillEffect>("ShiningEffect", shine.transform);
		shine.shinigEffect.useSound = "ShineSword";
		shine.shinigEffect.useFlash = true;
		shine.shinigEffect.flashTime = 0.2f;
		shine.shinigEffect.blinkTime = 0.05f;
		shine.shiningShooter = BothWays("ShiningShooter", shine.activeSkill, player, shockwave);
		SpawnPrefab(ShineSwordPrefab());

		// The godspeed blade: the player's weapon spins round for the skill's time.
		Special("godspeedblade2", "godspeedblade2").rollingSword = true;

		// The whip (Lamulana): its wielder is drawn in the player's place and the player's weapon
		// hits no more; each use cracks the whip, and every few seconds the player gains its buff.
		LamulanaObject(player);

		// The lift: each use raises a platform in front of the player.
		ActiveSkill liftSkill = SkillObject("lift", "lift");
		ActiveSkillLift lift = Add<ActiveSkillLift>(liftSkill.gameObject);
		lift.activeSkill = liftSkill;
		LiftCreator creator = Add<LiftCreator>(liftSkill.gameObject);
		creator.offset = new Vector3(0.5f, 0f, 0f);
		creator.vector = Vector3.up;
		creator.speed = 1f;
		creator.time = 2f;
		lift.liftCreators = new List<LiftCreator> { creator };
		GameObject liftPrefab = SpawnRoot("Lift");
		Add<Lift>(liftPrefab);
		Add<tk2dSprite>(liftPrefab).SetSprite("lift");
		SpawnPrefab(liftPrefab);

		// The bomb seed (passive): every few seconds the player tosses a seed that bursts into fire
		// where it lands.
		GameObject seeds = SkillItemObject("bomb_seed");
		PassiveSkillMovementSpawn seed = Add<PassiveSkillMovementSpawn>(seeds);
		seed.sprite = "bomb_seed";
		seed.movementTime = 1f;
		seed.spawnTimer.time = 3f;
		seed.projectileShooter = SkillShooter("Burst", seeds.transform, player.transform, "bomb_seed", fire, 0.4f);
		seed.projectileShooter.movementsName = "straight";
		seed.projectileShooter.count = 4;
		seed.projectileShooter.angle = 90f;
		GameObject seedPrefab = SpawnRoot("MovementSpawn");
		Add<Rigidbody2D>(seedPrefab);
		Add<MovementSpawn>(seedPrefab).sprite = Add<tk2dSprite>(seedPrefab);
		SpawnPrefab(seedPrefab);

		// Heal: three heals of a tenth of the player's health half a second apart, each the less
		// for the hits taken meanwhile; the player stands still while healing (the skill's time).
		ActiveSkill healSkill = SkillObject("heal", "heal");
		ActiveSkillHealing heal = Add<ActiveSkillHealing>(healSkill.gameObject);
		heal.activeSkill = healSkill;
		heal.stateName = "heal";
		heal.count = 3;
		heal.delay.time = 0.5f;
		heal.damageLoss = true;
		heal.damagePerLoss = 0.3f;
		ActiveSkillMovementState still = Add<ActiveSkillMovementState>(healSkill.gameObject);
		still.activeSkill = healSkill;
		still.isDoNotMovement = true;
		still.isDoNotJump = true;

		// War cry: the player flies into a rage and every enemy is stunned, with a flash.
		ActiveSkill cry = SkillObject("war_cry", "war_cry");
		ActiveSkillStateEffect rage = Add<ActiveSkillStateEffect>(cry.gameObject);
		rage.activeSkill = cry;
		rage.stateName = "enrage";
		ActiveSkillStateEffect stun = Add<ActiveSkillStateEffect>(cry.gameObject);
		stun.activeSkill = cry;
		stun.stateName = "stun";
		stun.enemyTargeting = true;
		stun.allEnemy = true;
		ActiveSkillEffect shout = Add<ActiveSkillEffect>(cry.gameObject);
		shout.activeSkill = cry;
		shout.useSound = "WarCry";
		shout.useFlash = true;
		shout.flashTime = 0.2f;
		shout.blinkTime = 0.05f;

		// Warp: the player blinks two units the way the stick points (forward when let go),
		// unseen and unhittable for a moment.
		ActiveSkill warpSkill = SkillObject("warp", "warp");
		ActiveSkillWarp warp = Add<ActiveSkillWarp>(warpSkill.gameObject);
		warp.activeSkill = warpSkill;
		warp.characterBehavior = player;
		warp.warpType = ActiveSkillWarp.WarpType.Axis;
		warp.warpValue = new Vector3(2f, 2f, 0f);
		warp.defaultAxis = new Vector2(1f, 0f);
		warp.delay.time = 0.2f;
		warp.warpSound = "Warp";

		// Magic bolt: a bolt flies the way the player faces, up or down as the stick points, and
		// three more follow a quarter second apart; three uses in a row, one coming back each
		// second, or all after the cooldown once spent.
		ActiveSkill boltSkill = SkillObject("magic_bolt", "magic_bolt");
		boltSkill.maxResource = 3;
		boltSkill.useCost = 1;
		boltSkill.regenerationResourceTimer.time = 1f;
		ActiveSkillProjectile bolt = Add<ActiveSkillProjectile>(boltSkill.gameObject);
		bolt.activeSkill = boltSkill;
		bolt.projectileShooter = SkillShooter("Bolt", boltSkill.transform, player.transform, "magic_bolt", fire, 1f);
		bolt.projectileShooter.transform.localPosition = new Vector3(0f, 0.15f, 0f);
		bolt.movementsName = "straight";
		bolt.setMovements = true;
		bolt.autoInverse = true;
		ActiveSkillAutoShooter more = Add<ActiveSkillAutoShooter>(boltSkill.gameObject);
		more.activeSkill = boltSkill;
		more.shooter = new List<ProjectileShooter> { bolt.projectileShooter };
		more.startTimer.time = 0.25f;
		more.timer.time = 0.6f;
		ActiveSkillProjectileSetAngle aim = Add<ActiveSkillProjectileSetAngle>(boltSkill.gameObject);
		aim.activeSkill = bolt;
		aim.upAngle = 45f;
		aim.downAngle = -45f;

		// Fury (passive): a hit may set the enemy burning, a kill enrages the player, and hits
		// may bring the skills' cooldowns forward.
		GameObject fury = SkillItemObject("fury");
		PassiveSkillAttackStateEffect burn = Add<PassiveSkillAttackStateEffect>(fury);
		burn.onAttack = true;
		burn.stateName = "burning";
		burn.enemyIsTarget = true;
		burn.procCoefficient = 0.25f;
		PassiveSkillAttackStateEffect enrage = Add<PassiveSkillAttackStateEffect>(fury);
		enrage.onFinishEnemy = true;
		enrage.stateName = "enrage";
		enrage.procCoefficient = 1f;
		PassiveSkillCooldown cooldown = Add<PassiveSkillCooldown>(fury);
		cooldown.onAttack = true;
		cooldown.procCoefficient = 0.5f;
		cooldown.value = 0.5f;

		SparkObject(player, fire);
		CometObject(player, shockwave);
		MeteorObject(player);
		LuckyCharmObject();
		DaggersObject(player, fire);
		GreatSwordObject(player, shockwave);
	}

	// Daggers: a dagger appears by the player each second, two at most, hanging where it appears;
	// each use sends every dagger's bolt flying (the daggers are spent) and throws a knife, high
	// and low in turn.
	static void DaggersObject(CharacterBehavior player, GameObject fire)
	{
		ActiveSkill skill = SkillObject("daggers", "daggers");
		GameObject dagger = SpawnRoot("Dagger");
		Add<Projectile>(dagger).life = 0f;
		Add<tk2dSprite>(dagger).SetSprite("dagger");
		// Its shooter fires for the player that shot the dagger.
		ProjectileShooter daggerShooter = Add<ProjectileShooter>(dagger);
		daggerShooter.projectilePrefabs = new[] { fire };
		daggerShooter.movementsName = "straight";
		ProjectileShooterSetValue setValue = Add<ProjectileShooterSetValue>(dagger);
		setValue.projectileShooter = daggerShooter;
		setValue.stateName = "daggers";
		setValue.values.life = 1f;
		setValue.values.speedScale = 0.5f;
		SpawnPrefab(dagger);
		ActiveSkillShooterSet set = Add<ActiveSkillShooterSet>(skill.gameObject);
		set.activeSkill = skill;
		set.shooter = SkillShooter("Daggers", skill.transform, player.transform, "daggers", dagger, 0f);
		set.shooter.transform.localPosition = new Vector3(0f, 0.5f, 0f);
		set.timer.time = 1f;
		set.count = 2;
		set.once = true;
		ActiveSkillMultiShooter knives = Add<ActiveSkillMultiShooter>(skill.gameObject);
		knives.activeSkill = skill;
		knives.shooter = new[] { 0.3f, 0.05f }.Select(y =>
		{
			ProjectileShooter knife = SkillShooter("Knife", skill.transform, player.transform, "daggers", fire, 1f);
			knife.movementsName = "straight";
			knife.transform.localPosition = new Vector3(0f, y, 0f);
			return knife;
		}).ToArray();
	}

	// The great sword: on the first use it is drawn at the player's side, facing its way; each use
	// swings it down and sends a shock wave ahead.
	static void GreatSwordObject(CharacterBehavior player, GameObject shockwave)
	{
		ActiveSkill skill = SkillObject("great_sword", "great_sword");
		GameObject blade = Obj("Blade", skill.transform, false);
		blade.tag = "Player";
		blade.layer = LayerMask.NameToLayer("Projectile");
		Sprite("Sprite", blade.transform, "great_sword");
		Projectile projectile = Add<Projectile>(blade);
		projectile.invulnerable = true;
		projectile.shooter = player.transform;
		projectile.state = characterStateData.GetSkillData("great_sword");
		Add<ColliderType>(blade);
		BoxCollider2D collider = Add<BoxCollider2D>(blade);
		collider.isTrigger = true;
		collider.size = new Vector2(0.2f, 0.8f);
		collider.offset = new Vector2(0.2f, 0.4f);
		collider.sharedMaterial = new PhysicsMaterial2D("Projectile");
		WeaponSwing swing = Add<WeaponSwing>(blade);
		swing.timer.time = 0.25f;
		swing.fromAngle = 60f;
		swing.toAngle = -60f;
		ActiveSkillObject draw = Add<ActiveSkillObject>(skill.gameObject);
		draw.activeSkill = skill;
		draw.target = blade;
		draw.setActivate = true;
		draw.setUserPosition = true;
		draw.setUserDirection = true;
		ActiveSkillSwing swingSkill = Add<ActiveSkillSwing>(skill.gameObject);
		swingSkill.activeSkill = skill;
		swingSkill.weaponSwing = swing;
		ActiveSkillProjectileAdvance wave = Add<ActiveSkillProjectileAdvance>(skill.gameObject);
		wave.activeSkill = skill;
		wave.projectileShooter = SkillShooter("Wave", skill.transform, player.transform, "great_sword", shockwave, 0.5f);
		wave.projectileShooter.movementsName = "straight";
	}

	// Spark: a spark flies ahead (or up or down as the stick points, exactly); the one ahead
	// brings the player to the enemy it hits. Two charges, one coming back each second.
	static void SparkObject(CharacterBehavior player, GameObject fire)
	{
		ActiveSkill skill = SkillObject("spark", "spark");
		skill.maxResource = 2;
		skill.useCost = 1;
		ActiveSkillResourceRecharge recharge = Add<ActiveSkillResourceRecharge>(skill.gameObject);
		recharge.skill = skill;
		recharge.timer.time = 1f;
		ActiveSkillProjectileVariation variation = Add<ActiveSkillProjectileVariation>(skill.gameObject);
		variation.activeSkill = skill;
		ActiveSkillProjectile Way(string name, float angle)
		{
			ActiveSkillProjectile way = Add<ActiveSkillProjectile>(skill.gameObject);
			way.activeSkill = skill;
			way.onUse = false;
			way.autoInverse = true;
			way.projectileShooter = SkillShooter(name, skill.transform, player.transform, "spark", fire, 1f);
			way.projectileShooter.movementsName = "straight";
			way.projectileShooter.transform.localEulerAngles = new Vector3(0f, 0f, angle);
			return way;
		}
		variation.normal = Way("Spark", 0f);
		variation.up = Way("SparkUp", 45f);
		variation.down = Way("SparkDown", -45f);
		PassiveSkillShooterWarp warp = Add<PassiveSkillShooterWarp>(skill.gameObject);
		warp.shooter = variation.normal.projectileShooter;
		warp.warpShooter = true;
	}

	// Comet: the player dashes the way it faces (or the stick points) for the skill's time,
	// enraged meanwhile, shock waves rising from the ground behind it column by column.
	static void CometObject(CharacterBehavior player, GameObject shockwave)
	{
		ActiveSkill skill = SkillObject("comet", "comet");
		ActiveSkillCharge charge = Add<ActiveSkillCharge>(skill.gameObject);
		charge.activeSkill = skill;
		charge.behavior = player;
		charge.fieldShooter = Make<FieldShooter>("Trail", skill.transform);
		charge.fieldShooter.shooter = SkillShooter("Shooter", charge.fieldShooter.transform, player.transform, "comet", shockwave, 0.4f);
		charge.fieldShooter.delay.time = 0.1f;
		charge.fieldShooter.offset = new Vector2(1f, 0.15f);
		ActiveSkillOnPassiveSkill rage = Add<ActiveSkillOnPassiveSkill>(skill.gameObject);
		rage.activeSkill = skill;
		rage.activeStateName = "enrage";
	}

	// Meteor: from the ground the player leaps up and comes down hard; in the air it shoots
	// forward and down.
	static void MeteorObject(CharacterBehavior player)
	{
		ActiveSkill skill = SkillObject("meteor", "meteor");
		ActiveSkillMovement boost = Add<ActiveSkillMovement>(skill.gameObject);
		boost.activeSkill = skill;
		boost.velocity = new Vector2(4f, 0f);
		ActiveSkillDrop drop = Add<ActiveSkillDrop>(skill.gameObject);
		drop.activeSkill = skill;
		drop.behavior = player;
		drop.upVelocity = 6f;
		drop.velocity = -8f;
		drop.upTimer.time = 0.3f;
	}

	// The lucky charm (passive): a beaten enemy leaves an item bag, and every ten seconds a
	// potion turns up.
	static void LuckyCharmObject()
	{
		GameObject charm = SkillItemObject("lucky_charm");
		PassiveSkillDrop drop = Add<PassiveSkillDrop>(charm);
		drop.onFinishEnemy = true;
		drop.procCoefficient = 1f;
		drop.itemDropRate = 1f;
		drop.absoluteItemDrop = 1;
		PassiveSkillCreateItem potion = Add<PassiveSkillCreateItem>(charm);
		potion.auto = true;
		potion.itemID = 10;
		potion.onEvent = true;
		potion.time.time = 10f;
	}

	// The whip's wielder, a child of the whip's object (so it stands where the player stands): its
	// sprite with its animations (the attack's frames call the hit on and off), its whip, and its
	// dodge effect, which stands in for the player's while it is out.
	static void LamulanaObject(CharacterBehavior player)
	{
		ActiveSkill skill = SkillObject("lamulana", "lamulana");
		Lamulana lamulana = Add<Lamulana>(skill.gameObject);
		lamulana.activeSkill = skill;
		lamulana.player = player;
		lamulana.characterBehavior = player;
		lamulana.buffStateName = "lamulana_buff";
		lamulana.buffTimer.time = 5f;
		lamulana.whipSound = "Whip";
		lamulana.character = Obj("Character", skill.transform, false);
		LamulanaSprite sprite = Add<LamulanaSprite>(lamulana.character);
		sprite.lamulana = lamulana;
		lamulana.sprite = sprite;
		sprite.sprite = Add<tk2dSprite>(lamulana.character);
		sprite.sprite.SetSprite("lamulana");
		sprite.animator = Add<tk2dSpriteAnimator>(lamulana.character);
		sprite.animator.Library = Make<tk2dSpriteAnimation>("lamulana", lamulana.character.transform);
		sprite.animator.Library.blankClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		sprite.animator.Library.clips = new[] { "attack_left", "attack_right" }.Select(name => new tk2dSpriteAnimationClip
		{
			name = name,
			fps = 12,
			wrapMode = tk2dSpriteAnimationClip.WrapMode.Once,
			frames = new[] { "", "attack", "", "finishAttack" }.Select((e, i) => new tk2dSpriteAnimationFrame { spriteName = name + "/" + i, triggerEvent = e != "", eventInfo = e }).ToArray(),
		}).ToArray();
		sprite.blink = Add<BlinkObject>(lamulana.character);
		sprite.blink.targetSprites = new[] { sprite.sprite };
		sprite.blink.targetObjects = new GameObject[0];
		lamulana.weapon = Make<BattleWeapon>("Whip", lamulana.character.transform);
		lamulana.weapon.tag = "Player";
		lamulana.weapon.characterBehavior = player;
		lamulana.weapon.attackType = BattleManager.AttackType.Piercing;
		lamulana.weapon.sprite = Add<tk2dSprite>(lamulana.weapon.gameObject);
		BoxCollider2D whip = Add<BoxCollider2D>(lamulana.weapon.gameObject);
		whip.isTrigger = true;
		whip.size = new Vector2(0.6f, 0.15f);
		whip.offset = new Vector2(0.4f, 0.2f);
		whip.sharedMaterial = new PhysicsMaterial2D("Weapons");
		BattleEffectDodge dodge = Dodge(lamulana.character, lamulana.character.transform, "lamulana", player.characterSprite);
		dodge.specialSprite = sprite;
		dodge.visibleSprite = false;
		dodge.isEnabled = false;
		Set(lamulana, "battleEffectDodge", dodge);
		Set(lamulana, "playerBattleEffectDodge", player.GetComponent<BattleEffectDodge>());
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

	// An active skill (as SkillObject) whose ActiveSkillSpecial does what the caller's flag picks.
	static ActiveSkillSpecial Special(string item, string state)
	{
		ActiveSkill skill = SkillObject(item, state);
		ActiveSkillSpecial special = Add<ActiveSkillSpecial>(skill.gameObject);
		special.activeSkill = skill;
		return special;
	}

	// A passive hit: a trigger on the player's body, known by its material (the names the hit
	// code looks for).
	static GameObject PassiveSkillObject(string item, string material, Vector2 offset)
	{
		GameObject g = SkillItemObject(item);
		g.layer = LayerMask.NameToLayer("Player");
		BoxCollider2D collider = Add<BoxCollider2D>(g);
		collider.isTrigger = true;
		collider.size = new Vector2(0.3f, 0.06f);
		collider.offset = offset;
		collider.sharedMaterial = new PhysicsMaterial2D(material);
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

	// A skill's shooter of two shock waves half a turn apart (both ways), living half a second and
	// taking the skill's data row.
	static ProjectileShooter BothWays(string name, ActiveSkill skill, CharacterBehavior player, GameObject shockwave)
	{
		ProjectileShooter s = SkillShooter(name, skill.transform, player.transform, skill.mainStateName, shockwave, 0.5f);
		s.movementsName = "straight";
		s.count = 2;
		s.angle = 180f;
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
		dragon.projectileShooter = SkillShooter("Breath", g.transform, null, "dragon_breath", fire, 2f);
		dragon.projectileShooter2 = SkillShooter("BreathUp", g.transform, null, "dragon_breath", fire, 2f);
		foreach (ProjectileShooter s in new[] { dragon.projectileShooter, dragon.projectileShooter2 })
		{
			// At the dragon's mouth, high over the field's edge: the breath comes down on the far
			// half of the field, where the enemies stand.
			s.transform.localPosition = new Vector3(2f, 3f, 0f);
			s.movementsName = "straight";
			s.count = 5;
			s.angle = 5f;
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

	static GameObject FieldShooterPrefab()
	{
		GameObject g = SpawnRoot("FieldShooter");
		FieldShooter field = Add<FieldShooter>(g);
		// Its shock waves as wide as the column each rises in.
		GameObject wave = ProjectilePrefab("FieldShockwave");
		wave.GetComponent<BoxCollider2D>().size = new Vector2(1f, 0.3f);
		field.shooter = SkillShooter("Shooter", g.transform, null, "field_shooter", wave, 0.4f);
		field.delay.time = 0.15f;
		field.offset = new Vector2(1f, 0.15f);
		field.fieldOffset = 1;
		return g;
	}

	// The fist, spawned as "TitanFist" by both fist skills: the new fist hits as it drops (a
	// projectile that outlives its hits), the old one as it punches in from the side, its arm drawn
	// back from the fist.
	static void TitanFistPrefab()
	{
		GameObject g = SpawnRoot("TitanFist");
		g.tag = "Player";
		g.layer = LayerMask.NameToLayer("Projectile");
		NewTitanFist fist = Add<NewTitanFist>(g);
		fist.projectile = Add<Projectile>(g);
		fist.projectile.invulnerable = true;
		Add<ColliderType>(g);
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
		TitanFist punch = Add<TitanFist>(g);
		Set(punch, "sprite", Sprite("Arm", g.transform, "titanfist_arm"));
		SpawnPrefab(g);
	}

	// The umbrella: a character of its own (for its motor) that walks with its umbrella held out;
	// the umbrella is a projectile, switched on to hit by the umbrella's script.
	static GameObject UmbrellaPrefab()
	{
		GameObject g = SpawnRoot("Umbrella");
		g.tag = "Player";
		Add<Rigidbody2D>(g).fixedAngle = true;
		CharacterBehavior behavior = Add<CharacterBehavior>(g);
		behavior.motor = Add<CharacterMotor>(g);
		behavior.state.movementSpeed = 2f;
		Umbrella umbrella = Add<Umbrella>(g);
		umbrella.characterBehavior = behavior;
		umbrella.sprite = Sprite("Sprite", g.transform, "umbrella");
		umbrella.animator = Add<tk2dSpriteAnimator>(umbrella.sprite.gameObject);
		umbrella.animator.Library = Make<tk2dSpriteAnimation>("umbrella", g.transform);
		umbrella.animator.Library.blankClip.wrapMode = tk2dSpriteAnimationClip.WrapMode.Loop;
		umbrella.weapon = Sprite("Weapon", umbrella.sprite.transform);
		umbrella.weapon.tag = "Player";
		umbrella.projectile = Add<Projectile>(umbrella.weapon.gameObject);
		umbrella.projectile.invulnerable = true;
		Add<ColliderType>(umbrella.weapon.gameObject);
		BoxCollider2D collider = Add<BoxCollider2D>(umbrella.weapon.gameObject);
		collider.isTrigger = true;
		collider.size = new Vector2(0.4f, 0.3f);
		collider.offset = new Vector2(0.2f, 0.15f);
		collider.sharedMaterial = new PhysicsMaterial2D("Projectile");
		umbrella.movePanel = Obj("MovePanel", g.transform, false);
		umbrella.timer.time = 8f;
		umbrella.spriteTimer.time = 0.2f;
		umbrella.levelupTimer.time = 2f;
		umbrella.swingTimer.time = 0.4f;
		umbrella.waitTimer.time = 0.5f;
		umbrella.fallDownTimer.time = 2f;
		umbrella.fallDownSpeedTimer.time = 0.5f;
		umbrella.finishSound = "UmbrellaFinish";
		return g;
	}

	// The mirror image: a battle character that can't be hit, whose weapon hits for the player.
	static GameObject MirageSwordPrefab()
	{
		GameObject g = SpawnRoot("MirageSword");
		CharacterBehavior image = BattleCharacter(g, "Player", "player", false);
		MirageSword mirage = Add<MirageSword>(g);
		mirage.characterBehavior = image;
		mirage.weapon = image.battleWeapon;
		mirage.weapon.isMirage = true;
		mirage.syncJump = true;
		mirage.syncDirection = true;
		mirage.reverseDirection = true;
		return g;
	}

	// The shining sword: its blade hangs from the hilt down to the floor.
	static GameObject ShineSwordPrefab()
	{
		GameObject g = SpawnRoot("ShineSword");
		g.tag = "Player";
		g.layer = LayerMask.NameToLayer("Projectile");
		ShineSword sword = Add<ShineSword>(g);
		sword.projectile = Add<Projectile>(g);
		sword.projectile.invulnerable = true;
		Add<ColliderType>(g);
		BoxCollider2D collider = Add<BoxCollider2D>(g);
		collider.isTrigger = true;
		collider.size = new Vector2(0.3f, 2.8f);
		collider.offset = new Vector2(0f, -1.4f);
		collider.sharedMaterial = new PhysicsMaterial2D("Projectile");
		Set(sword, "sprite", Sprite("Sprite", g.transform, "shinesword"));
		return g;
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
		Get<Timer>(flail, "timer").time = 0.5f;
		return g;
	}
}
