using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using UnityEngine;
using Xunit;

/// <summary>Skills in battle (job 6): a skill used from the start, and the rules it rests on.</summary>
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

	// The weapons whose special is used from a skill slot: each, used once on the battle field,
	// hurts a slime standing by the player (whose own weapon hits nothing) by its own means: the
	// umbrella walking in, the titan fist punching, the mirror image's sword, the shining sword,
	// the whip; the godspeed blade spins the player's weapon and the warp moves the player;
	// nothing throws or logs an error on the way.
	[Fact]
	public void EachSpecialWeaponActsFromASkillSlot()
	{
		string saves = Path.Combine(Path.GetTempPath(), "game-tests-" + Guid.NewGuid().ToString("N"));
		List<string> errors = new List<string>();
		try
		{
			Engine.Reset();
			Application.dataPath = CoreRulesTests.AssetsPath();
			Application.persistentDataPath = saves;
			Directory.CreateDirectory(saves);
			Assembly.Load("Host").GetType("Scene").GetMethod("Build", BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public).Invoke(null, null);
			Application.logMessageReceived += (text, trace, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(text); };
			GameManager.instance.StartApp();
			Engine.Step(0.5f);
			GameManager.instance.NewGame("Hero");
			for (int i = 0; i < 120; i++) Engine.Step(1f / 60f);
			BattleManager battle = BattleManager.instance;
			// The field, under way (hits count only then), with no waves.
			battle.battle.SetActive(true);
			battle.isEnded = false;
			// The item put in the first skill slot and the battle player readied with it.
			CharacterBehavior Equip(string item)
			{
				ItemManager.instance.itemInventory.AddItem(item, 1);
				PlayerManager.instance.Equipment("ActiveSkill1", ItemManager.instance.GetItem(item).id);
				battle.SetPlayer();
				return battle.player;
			}
			foreach (string weapon in new[] { "umbrella", "titanfist", "mirage_sword", "shine_sword", "lamulana" })
			{
				CharacterBehavior player = Equip(weapon);
				CharacterBehavior slime = battle.SpawnEnemy("slime", player.transform.position + new Vector3(0.25f, 0f, 0f), 1, "default", false, null);
				slime.battleBehaviour.enabled = false;
				slime.battleWeapon.SetInvincibleLayer();
				player.battleWeapon.SetInvincibleLayer();
				Engine.Step(1f / 60f);
				int health = slime.state.health;
				player.UseSkill(0, Vector2.zero);
				for (int i = 0; i < 360 && slime.state.health == health; i++) Engine.Step(1f / 60f);

				Assert.True(slime.state.health < health, weapon);
				SpawnManager.instance.AllDespawn();
				Engine.Step(1f / 60f);
			}

			// The godspeed blade spins the player's own weapon for the skill's time (2 s).
			CharacterBehavior hero = Equip("godspeedblade2");
			Engine.Step(1f / 60f);
			hero.UseSkill(0, Vector2.zero);
			Engine.Step(0.1f);
			Assert.NotEqual(0f, hero.battleWeapon.transform.localEulerAngles.z);
			for (int i = 0; i < 25; i++) Engine.Step(0.1f);
			Assert.Equal(0f, hero.battleWeapon.transform.localEulerAngles.z);

			// The warp skill moves the player two units forward and brings its body back to its layer.
			Equip("warp");
			Engine.Step(1f / 60f);
			float x = hero.transform.position.x;
			hero.UseSkill(0, Vector2.zero);
			for (int i = 0; i < 5; i++) Engine.Step(0.1f);
			Assert.Equal(x + 2f, hero.transform.position.x, 2);
			Assert.Equal(LayerMask.NameToLayer("Player"), hero.characterSprite.sprite.gameObject.layer);
			Assert.Empty(errors);
		}
		finally
		{
			Engine.Reset();
			if (Directory.Exists(saves)) Directory.Delete(saves, true);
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
