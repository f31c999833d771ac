using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>Skills in battle: a skill used from the start, and the rules it rests on.</summary>
public class SkillTests
{
	[Fact]
	public void SkillInTheSecondSlotIsUsedInBattleBySkill2()
	{
		string output = HostRun.Run(
			"press Use", "wait 10", "type Hero", "press Use", "wait 3s", "press Use", "wait 1s",
			// Main menu -> Skill -> second slot -> the first skill item (firewall).
			"press Menu", "wait 10", "axis Move Vertical -1", "wait 2", "axis Move Vertical 0", "wait 10", "press Use", "wait 10",
			"axis Move Vertical -1", "wait 2", "axis Move Vertical 0", "wait 10", "press Use", "wait 10", "press Use", "wait 10",
			"press Menu", "wait 10", "press Menu", "wait 10",
			// Up the path and right to the slime, whose talk starts the battle.
			"axis Move Vertical 1", "wait 0.55s", "axis Move Vertical 0", "wait 0.3s",
			"axis Move Horizontal 1", "wait 1.5s", "axis Move Horizontal 0", "wait 0.3s",
			"press Use", "wait 10", "press Use", "wait 3s",
			"press Skill2", "wait 1.5s", "screen");

		Assert.Contains("skills: -, firewall, -", output);
		Assert.Contains("battle under way", output);
		Assert.Contains("[sound] Firewall", output);
		Assert.Contains("SpawnManager/Fire: fire at", output);
	}

	// Every skill object the scene builds for an item (host/SceneSkills.cs), each item as the
	// intro gives it, used once on the battle field by a slime that stands still (neither its
	// weapon nor the player's own hits): each shows its own effect, and nothing throws or logs an
	// error on the way.
	[Fact]
	public void EachSkillItemActsOnTheBattleField()
	{
		List<string> errors = new List<string>();
		Application.LogCallback log = (text, trace, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(text); };
		Application.logMessageReceived += log;
		try
		{
			HostRun.InNewGame(() =>
			{
				// The intro's message closed: the intro gives the items.
				Rewired.ReInput.players.GetPlayer(0).PressButton("Use");
				HostRun.Frames(60);
				BattleManager battle = BattleManager.instance;
				// The field, under way (hits count only then), with no waves.
				battle.battle.SetActive(true);
				battle.isEnded = false;
				CharacterBehavior slime = null;
				BattleManager.DamageType? hit = null;
				// The item alone in its slot (the first active or passive skill's, or the weapon's in
				// place of the sword), the battle player readied with it and a fresh slime at the given
				// offset from it.
				CharacterBehavior Ready(string item, Vector3 offset)
				{
					SpawnManager.instance.AllDespawn();
					PlayerManager manager = PlayerManager.instance;
					Assert.True(ItemManager.instance.itemInventory.Count(item) > 0, item);
					int id = ItemManager.instance.GetItem(item).id;
					bool passive = ItemManager.instance.GetItem(item).tags.Contains("passiveskill");
					manager.Equipment("Weapon", item == "flail" ? id : ItemManager.instance.GetItemID("sword"));
					manager.Equipment("ActiveSkill1", item == "flail" || passive ? -1 : id);
					manager.Equipment("PassiveSkill1", passive ? id : -1);
					battle.SetPlayer();
					CharacterBehavior player = battle.player;
					slime = battle.SpawnEnemy("slime", player.transform.position + offset, 1, "default", false, null);
					slime.battleBehaviour.enabled = false;
					slime.battleWeapon.SetInvincibleLayer();
					hit = null;
					slime.OnDamage += a => hit = a.damageType;
					player.battleWeapon.SetInvincibleLayer();
					Engine.Step(1f / 60f);
					return player;
				}
				// Frames run until the condition holds, 6 s at most.
				bool Until(Func<bool> condition)
				{
					for (int i = 0; i < 360 && !condition(); i++) Engine.Step(1f / 60f);
					return condition();
				}
				Transform Spawned(string name)
				{
					return SpawnManager.instance.transform.Cast<Transform>().FirstOrDefault(t => t.name == name && t.gameObject.activeSelf);
				}

				// Those that hurt the slime beside the player: the weapons' specials (the umbrella
				// walking in, the titan fist punching, the mirror image's sword, the shining sword, the
				// whip), the flail swung round, the new titan fist dropping, the dog's bite, the bolts;
				// the knight strikes by the wall it turns at, and the dragon's breath and the field's
				// shock waves reach the far side of the field, where the enemies stand.
				foreach ((string item, float offset) in new[] { ("umbrella", 0.25f), ("titanfist", 0.25f), ("mirage_sword", 0.25f), ("shine_sword", 0.25f),
					("lamulana", 0.25f), ("flail", 0.25f), ("dragon_breath", 3f), ("new_titanfist", 0.25f), ("wanko", 0.25f), ("magic_bolt", 0.25f),
					("knight_move", 5f), ("field_shooter", 3f) })
				{
					CharacterBehavior player = Ready(item, new Vector3(offset, 0f, 0f));
					int health = slime.state.health;
					player.UseSkill(0, Vector2.zero);
					Assert.True(Until(() => slime.state.health < health), item);
				}

				// The godspeed blade spins the player's own weapon for the skill's time (2 s).
				CharacterBehavior hero = Ready("godspeedblade2", new Vector3(2f, 0f, 0f));
				hero.UseSkill(0, Vector2.zero);
				Engine.Step(0.1f);
				Assert.NotEqual(0f, hero.battleWeapon.transform.localEulerAngles.z);
				for (int i = 0; i < 25; i++) Engine.Step(0.1f);
				Assert.Equal(0f, hero.battleWeapon.transform.localEulerAngles.z);

				// The warp moves the player two units forward and brings its body back to its layer.
				Ready("warp", new Vector3(-1f, 0f, 0f));
				float x = hero.transform.position.x;
				hero.UseSkill(0, Vector2.zero);
				for (int i = 0; i < 5; i++) Engine.Step(0.1f);
				Assert.Equal(x + 2f, hero.transform.position.x, 2);
				Assert.Equal(LayerMask.NameToLayer("Player"), hero.characterSprite.sprite.gameObject.layer);

				// The lift raises a platform in front of the player.
				Ready("lift", new Vector3(-1f, 0f, 0f));
				hero.UseSkill(0, Vector2.zero);
				Assert.True(Until(() => Spawned("Lift") != null));
				Assert.True(Spawned("Lift").position.x > hero.transform.position.x);

				// Heal brings back some of the health lost, the player standing still.
				Ready("heal", new Vector3(-1f, 0f, 0f));
				hero.state.health = hero.state.totalMaxHealth / 2;
				hero.UseSkill(0, Vector2.zero);
				Engine.Step(1f / 60f);
				Assert.True(hero.isDoNotMovement);
				Assert.True(Until(() => hero.state.health > hero.state.totalMaxHealth / 2));

				// The war cry enrages the player and stuns the slime.
				Ready("war_cry", new Vector3(1f, 0f, 0f));
				hero.UseSkill(0, Vector2.zero);
				Engine.Step(1f / 60f);
				Assert.True(hero.IsContainsStateEffect("enrage"));
				Assert.True(slime.IsContainsStateEffect("stun"));

				// The bomb seed, tossed after 3 s, bursts into fire where it has flown to.
				Ready("bomb_seed", new Vector3(-3f, 0f, 0f));
				Vector3 seed = Vector3.zero;
				Assert.True(Until(() =>
				{
					if (Spawned("MovementSpawn") != null) seed = Spawned("MovementSpawn").position;
					return Spawned("Fire") != null;
				}));
				Assert.NotEqual(Vector3.zero, seed);
				Assert.InRange(Spawned("Fire").position.x, seed.x - 0.2f, seed.x + 0.2f);

				// Trample: the player falling onto the slime stomps it; headbutt: the player jumping
				// into it from below (held in the air).
				Ready("trample", Vector3.zero);
				hero.transform.position += new Vector3(0f, 0.5f, 0f);
				Assert.True(Until(() => hit == BattleManager.DamageType.Trample), "trample");
				Ready("headbutt", new Vector3(2f, 0f, 0f));
				Assert.True(Until(() => hero.motor.isGrounded));
				slime.GetComponent<Rigidbody2D>().gravityScale = 0f;
				slime.transform.position = hero.transform.position + new Vector3(0f, 0.6f, 0f);
				Engine.Step(1f / 60f);
				Assert.Null(hit);
				hero.Jump();
				Assert.True(Until(() => hit == BattleManager.DamageType.Headbutt), "headbutt");

				// Fury: a kill enrages the player.
				Ready("fury", new Vector3(1f, 0f, 0f));
				Assert.False(hero.IsContainsStateEffect("enrage"));
				slime.state.health = 1;
				battle.ApplyWeaponDamage(hero, slime, hero.transform.position, hero.battleWeapon);
				Assert.True(slime.isDead);
				Assert.True(hero.IsContainsStateEffect("enrage"));

				// The spark hits the slime ahead and brings the player to it; the charge spent comes
				// back within a second. Aimed exactly up, it flies up past the slime.
				Ready("spark", new Vector3(1.5f, 0f, 0f));
				// Full, as each battle's start leaves it.
				hero.activeSkills[0].Initialize(hero);
				int before = slime.state.health;
				hero.UseSkill(0, Vector2.zero);
				Assert.Equal(1, hero.activeSkills[0].resource);
				Assert.True(Until(() => slime.state.health < before), "spark");
				Assert.InRange(hero.transform.position.x, slime.transform.position.x - 0.01f, slime.transform.position.x + 0.01f);
				Assert.True(Until(() => hero.activeSkills[0].resource == 2));
				Ready("spark", new Vector3(1.5f, 0f, 0f));
				hero.UseSkill(0, new Vector2(0f, 1f));
				Assert.True(Until(() => Spawned("Fire") != null && Spawned("Fire").position.y > hero.transform.position.y + 1f));
				Assert.Equal(slime.state.totalMaxHealth, slime.state.health);

				// The comet dashes the player forward, enraged, shock waves rising behind it, and ends
				// with the skill's time.
				Ready("comet", new Vector3(-3f, 0f, 0f));
				x = hero.transform.position.x;
				hero.UseSkill(0, Vector2.zero);
				Engine.Step(1f / 60f);
				Assert.True(hero.IsContainsStateEffect("enrage"));
				Assert.True(Until(() => Spawned("Shockwave") != null));
				for (int i = 0; i < 10; i++) Engine.Step(0.1f);
				Assert.False(hero.IsContainsStateEffect("enrage"));
				Assert.True(hero.transform.position.x > x + 0.5f);

				// The meteor leaps the player up from the ground and brings it down; in the air it
				// shoots the player forward.
				Ready("meteor", new Vector3(-3f, 0f, 0f));
				Assert.True(Until(() => hero.motor.isGrounded));
				float y = hero.transform.position.y;
				hero.UseSkill(0, Vector2.zero);
				Assert.True(Until(() => hero.transform.position.y > y + 0.3f));
				Assert.True(Until(() => hero.motor.isGrounded));
				Assert.True(Until(() => !hero.activeSkills[0].isCoolDown));
				hero.Jump();
				Engine.Step(0.1f);
				x = hero.transform.position.x;
				hero.UseSkill(0, Vector2.zero);
				Engine.Step(0.1f);
				Assert.True(hero.transform.position.x > x + 0.2f);
				Assert.True(Until(() => hero.motor.isGrounded));

				// Daggers: one appears each second, two at most; a use fires both daggers' bolts (the
				// daggers spent) and a knife, the next use's knife flying lower.
				Ready("daggers", new Vector3(-3f, 0f, 0f));
				Func<string, int> count = name => SpawnManager.instance.transform.Cast<Transform>().Count(t => t.name == name && t.gameObject.activeSelf);
				for (int i = 0; i < 30; i++) Engine.Step(0.1f);
				Assert.Equal(2, count("Dagger"));
				hero.UseSkill(0, Vector2.zero);
				Engine.Step(1f / 60f);
				Assert.Equal(0, count("Dagger"));
				Assert.Equal(3, count("Fire"));
				Func<float> lowest = () => SpawnManager.instance.transform.Cast<Transform>().Where(t => t.name == "Fire" && t.gameObject.activeSelf).Min(t => t.position.y);
				float high = lowest();
				Assert.True(Until(() => !hero.activeSkills[0].isCoolDown && count("Fire") == 0));
				hero.UseSkill(0, Vector2.zero);
				Assert.True(lowest() < high - 0.2f);

				// The great sword is drawn at the player's side on the first use and swung down,
				// hurting the slime beside it and sending a shock wave.
				Ready("great_sword", new Vector3(0.25f, 0f, 0f));
				before = slime.state.health;
				hero.UseSkill(0, Vector2.zero);
				Transform blade = hero.GetComponentsInChildren<Transform>(true).First(t => t.name == "Blade");
				Assert.True(blade.gameObject.activeSelf);
				Engine.Step(0.1f);
				Assert.InRange(blade.localEulerAngles.z, 0.1f, 59f);
				Assert.True(Until(() => slime.state.health < before), "great_sword");
				Assert.NotNull(Spawned("Shockwave"));

				// The umbrella held shields the player by its charge: the level reached only.
				Ready("umbrella", new Vector3(-3f, 0f, 0f));
				Assert.True(Until(() => hero.IsContainsStateEffect("umbrella_guard_1")));
				Assert.True(Until(() => hero.IsContainsStateEffect("umbrella_guard_4")));
				Assert.False(hero.IsContainsStateEffect("umbrella_guard_1"));

				// The lucky charm: a beaten enemy leaves an item bag, and a potion turns up every ten
				// seconds.
				Ready("lucky_charm", new Vector3(1f, 0f, 0f));
				slime.state.health = 1;
				battle.ApplyWeaponDamage(hero, slime, hero.transform.position, hero.battleWeapon);
				Assert.NotNull(Spawned("ItemBagSpawn"));
				SpawnManager.instance.AllDespawn();
				int potions = ItemManager.instance.itemInventory.Count(10);
				for (int i = 0; i < 101; i++) Engine.Step(0.1f);
				Assert.Equal(potions + 1, ItemManager.instance.itemInventory.Count(10));
			});
			Assert.Empty(errors);
		}
		finally
		{
			Application.logMessageReceived -= log;
		}
	}

	// The skill data and a battle manager to find it through (disabled: no battle runs).
	static CharacterStateData SkillData()
	{
		Engine.Reset();
		Application.dataPath = CoreRulesTests.AssetsPath();
		CharacterStateData data = ScriptableObject.CreateInstance<CharacterStateData>();
		data.path = "Data/States";
		data.equipmentPath = "Data/Equipment";
		data.skillPath = "Data/Skills";
		data.Read();
		GameObject g = new GameObject("BattleManager");
		BattleManager battle = g.AddComponent<BattleManager>();
		battle.enabled = false;
		battle.factory = g.AddComponent<BattleEnemyFactory>();
		battle.factory.stateData = data;
		return data;
	}

	[Fact]
	public void ActiveSkillWaitsOutItsCooldownOrRefillsItsResourceAfterIt()
	{
		SkillData();
		ActiveSkill skill = new GameObject("firewall").AddComponent<ActiveSkill>();
		skill.mainStateName = "firewall";
		int uses = 0;
		skill.OnUseSkill += (c, axis) => uses++;
		Engine.Step();
		Assert.Equal(4f, skill.cooldown.time);

		// No resource: each use starts the cooldown, which blocks uses until it has run out.
		skill.UseSkill(Vector2.zero);
		skill.UseSkill(Vector2.zero);
		Assert.Equal(1, uses);
		for (int i = 0; i < 35; i++) Engine.Step(0.1f);
		skill.UseSkill(Vector2.zero);
		Assert.Equal(1, uses);
		for (int i = 0; i < 10; i++) Engine.Step(0.1f);
		skill.UseSkill(Vector2.zero);
		Assert.Equal(2, uses);

		// A resource of 2: the cooldown starts when it runs dry and ends with it full again.
		skill.maxResource = 2;
		skill.useCost = 1;
		skill.cooldown.Finish();
		skill.resource = 2;
		for (int i = 0; i < 3; i++)
		{
			skill.UseSkill(Vector2.zero);
			Engine.Step();
		}
		Assert.Equal(4, uses);
		Assert.True(skill.isCoolDown);
		skill.Cooldown(4f);
		Assert.Equal(2, skill.resource);
		skill.UseSkill(Vector2.zero);
		Assert.Equal(5, uses);
	}

	[Fact]
	public void ShooterStateEffectSetsItsStateOnTheEnemyItsProjectileHits()
	{
		CharacterStateData data = SkillData();
		CharacterBehavior player = Character("Player");
		CharacterBehavior enemy = Character("Enemy");
		ProjectileShooter shooter = new GameObject("Breath").AddComponent<ProjectileShooter>();
		PassiveSkillShooterStateEffect burn = shooter.gameObject.AddComponent<PassiveSkillShooterStateEffect>();
		burn.shooter = new List<ProjectileShooter> { shooter };
		burn.stateName = "burning";
		burn.targetIsEnemy = true;
		burn.characterBehavior = player;
		Projectile projectile = new GameObject("Fire").AddComponent<Projectile>();
		Engine.Step();

		shooter.CollideEnemy(projectile, enemy);
		Assert.Contains(enemy.effects, e => e.state == data.GetSkillData("burning"));
		Assert.Empty(player.effects);

		// Switched off, a hit adds nothing more; its death away from enemies removes nothing.
		burn.isEnabled = false;
		shooter.CollideEnemy(projectile, enemy);
		shooter.DeadProjectile(projectile, Projectile.EventType.away);
		Assert.Single(enemy.effects);
	}

	[Fact]
	public void AnAngleMovementReadEachFrameHoldsItsHeading()
	{
		Engine.Reset();
		new GameObject("MovementsManager").AddComponent<MovementsManager>();
		MovementsObject mover = new GameObject("Bolt").AddComponent<MovementsObject>();
		mover.movements.list.Add(new MovementsEvent("Angle") { angle = 90, once = false });
		mover.StartMovements();
		for (int i = 0; i < 30; i++) Engine.Step();

		Assert.Equal(90f, mover.moveAnagle, 3);
		Assert.Equal(0f, mover.transform.position.x, 3);
	}

	static CharacterBehavior Character(string tag)
	{
		GameObject g = new GameObject(tag);
		g.tag = tag;
		g.SetActive(false);
		CharacterBehavior c = g.AddComponent<CharacterBehavior>();
		c.state.ResetEffect();
		return c;
	}
}
