using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using UnityEngine;
using Xunit;
using static HostRun;

/// <summary>Battle: a battle won from the start, and the damage rules it rests on.</summary>
public class BattleTests
{
	[Fact]
	public void TheSlimeBattleIsWonWhileTheEnemiesHurtThePlayer()
	{
		List<string> lines = new List<string>
		{
			"press Use", "wait 10", "type Hero", "press Use", "wait 3s", "press Use", "wait 1s",
			// Up the path and right to the slime, whose talk starts the battle (two waves).
			"axis Move Vertical 1", "wait 0.55s", "axis Move Vertical 0", "wait 0.3s",
			"axis Move Horizontal 1", "wait 1.5s", "axis Move Horizontal 0", "wait 0.3s",
			"press Use", "wait 10", "press Use", "wait 3s",
		};
		// Running back and forth into the enemies, with a look at the screen every 1.6 s.
		for (int i = 0; i < 30; i++)
		{
			lines.AddRange(new[] { "axis Move Horizontal 1", "wait 0.4s", "axis Move Horizontal -1", "wait 0.4s" });
			if (i % 2 == 1) lines.Add("screen");
		}
		lines.AddRange(new[] { "axis Move Horizontal 0", "wait 5s", "screen" });

		string output = HostRun.Run(lines.ToArray());
		string[] screens = output.Split("> screen");
		string last = screens[screens.Length - 1];

		Assert.Contains(screens, s => s.Contains("battle under way") && Hurt(s));
		Assert.Contains("[sound] EnemyDead", output);
		// The boss always leaves a globe and an item bag, which the end's magnet brings in.
		Assert.Contains("[sound] Globe", output);
		Assert.Contains("[sound] ItemBag", output);
		Assert.Contains("[sound] LevelUp", output);
		Assert.DoesNotContain("battle under way", last);
		Assert.Contains("\"You won!\"", last);
		Assert.Contains("level 4", last);
	}

	// The player's HP on a screen is below its maximum.
	static bool Hurt(string screen)
	{
		Match m = Regex.Match(screen, @"HP (\d+)/(\d+)");
		return m.Success && int.Parse(m.Groups[1].Value) < int.Parse(m.Groups[2].Value);
	}

	// ---- in-process, on the scene that the start builds, after a new game ----

	static void InNewGame(Action<BattleManager> test)
	{
		HostRun.InNewGame(() =>
		{
			// The opening event's message, closed.
			Rewired.ReInput.players.GetPlayer(0).PressButton("Use");
			Frames(30);
			UnityEngine.Random.InitState(5);
			test(BattleManager.instance);
		});
	}

	// The battle field with the player, back at level 1 and unequipped, and a slime of its level a unit to its right
	// that stands still and hits for 10 plus its weapon's 0 to 1. No battle runs, so only the hits
	// that a test makes land.
	static void OnTheField(Action<BattleManager, CharacterBehavior, CharacterBehavior> test)
	{
		InNewGame(battle =>
		{
			battle.battle.SetActive(true);
			battle.SetPlayer();
			CharacterBehavior player = battle.player;
			PlayerManager.instance.ChangeLevel(1 - player.state.level);
			player.state.SetEquipment();
			CharacterBehavior slime = battle.SpawnEnemy("slime", player.transform.position + Vector3.right, player.state.level, "default", false, null);
			slime.battleBehaviour.enabled = false;
			slime.state.minDamage = slime.state.maxDamage = 10;
			Frames(1);
			test(battle, player, slime);
		});
	}

	// The player's loss of health from one hit of the slime's weapon.
	static int SlimeHit(BattleManager battle, CharacterBehavior player, CharacterBehavior slime)
	{
		int before = player.state.health;
		battle.ApplyWeaponDamage(slime, player, slime.transform.position, slime.battleWeapon);
		return before - player.state.health;
	}

	[Fact]
	public void AWeaponHitDealsTheAttackersAndItsWeaponsDamageLessResistsAndKnocksTheTargetAway()
	{
		OnTheField((battle, player, slime) =>
		{
			float x = player.transform.position.x;
			Assert.InRange(SlimeHit(battle, player, slime), 10, 11);
			Frames(60);
			Assert.True(player.transform.position.x < x - 0.1f);

			// The general resist first, then the element and damage type resists together; a hit
			// deals at least 1 however much is resisted. A knockback resist of 1 holds the target.
			player.state.damageResist = 0.5f;
			Assert.Equal(5, SlimeHit(battle, player, slime));
			Frames(60);
			player.state.physicalResist = 0.5f;
			player.state.meleeResist = 0.5f;
			player.state.knockbackResist = 1f;
			x = player.transform.position.x;
			Assert.Equal(1, SlimeHit(battle, player, slime));
			Frames(60);
			Assert.Equal(x, player.transform.position.x, 3);
		});
	}

	// The player at level 1 with the starting sword: its own 2-4 and the sword's 3-5 (Assets/Data),
	// counted once, on a slime of its level.
	[Fact]
	public void ASwordHitDealsThePlayersAndTheSwordsDamageOnce()
	{
		InNewGame(battle =>
		{
			battle.battle.SetActive(true);
			PlayerManager.instance.ChangeLevel(1 - PlayerManager.instance.playerState.level);
			battle.SetPlayer();
			CharacterBehavior player = battle.player;
			CharacterBehavior slime = battle.SpawnEnemy("slime", player.transform.position + Vector3.right, 1, "default", false, null);
			slime.battleBehaviour.enabled = false;
			Frames(1);
			List<int> hits = new List<int>();
			for (int i = 0; i < 40; i++)
			{
				slime.state.health = 1000;
				battle.ApplyWeaponDamage(player, slime, player.transform.position, player.battleWeapon);
				hits.Add(1000 - slime.state.health);
			}
			Assert.Equal(5, hits.Min());
			Assert.Equal(9, hits.Max());
		});
	}

	[Fact]
	public void CriticalHitsBlocksAndDodgesFollowTheirChances()
	{
		OnTheField((battle, player, slime) =>
		{
			BattleManager.AttackInfo hit = null;
			int blocks = 0;
			player.OnDamage += a => hit = a;
			player.OnBlock += () => blocks++;

			// A critical hit adds the critical damage share of the roll: 1 doubles it.
			slime.state.criticalHitChance = 1f;
			slime.state.criticalHitDamage = 1f;
			Assert.Contains(SlimeHit(battle, player, slime), new[] { 20, 22 });
			Assert.True(hit.isCritical);
			slime.state.criticalHitChance = 0f;

			// A block keeps the share the block rate leaves, less 70 to 100% of the block amount,
			// and pushes the melee attacker back.
			player.state.blockChance = 1f;
			player.state.blockRate = 0.5f;
			player.state.blockAmout = 2;
			float x = slime.transform.position.x;
			Assert.InRange(SlimeHit(battle, player, slime), 3, 4);
			Assert.True(hit.isBlock);
			Assert.Equal(1, blocks);
			Frames(30);
			Assert.True(slime.transform.position.x > x + 0.1f);
			player.state.blockChance = 0f;

			// A dodge takes nothing.
			player.state.dodgeChance = 1f;
			hit = null;
			Assert.Equal(0, SlimeHit(battle, player, slime));
			Assert.Null(hit);
		});
	}

	[Fact]
	public void StateEffectsAddTheirStatsUpToTheirStackAndEndAfterTheirTime()
	{
		OnTheField((battle, player, slime) =>
		{
			// Enrage: +50% damage for 5 s, one stack (a second only refreshes the first).
			BattleManager.AddStateEffect(slime, "enrage", slime, false);
			BattleManager.AddStateEffect(slime, "enrage", slime, false);
			Assert.Single(slime.effects);
			Assert.InRange(SlimeHit(battle, player, slime), 15, 16);

			// Stun: 1 s without moving or jumping.
			BattleManager.AddStateEffect(player, "stun", slime, false);
			Assert.True(player.isDoNotMovement);
			Assert.True(player.isDoNotJump);
			Frames(70);
			Assert.False(player.isDoNotMovement);
			Assert.True(slime.IsContainsStateEffect("enrage"));

			Frames(250);
			Assert.Empty(slime.effects);
			Assert.InRange(SlimeHit(battle, player, slime), 10, 11);
		});
	}

	// Burning (the fury's) hurts the enemy over time; the kill it makes pays the enemy's XP once.
	[Fact]
	public void BurningHurtsOverTimeAndItsKillPaysOnce()
	{
		OnTheField((battle, player, slime) =>
		{
			int xp = PlayerManager.xp;
			slime.state.health = 3;
			BattleManager.AddStateEffect(slime, "burning", player, false);
			Frames(240);
			Assert.True(slime.isDead);
			Assert.Equal(xp + slime.state.totalXP, PlayerManager.xp);
		});
	}

	[Fact]
	public void AKillGivesTheEnemysXPAndEnoughXPLevelsThePlayerUpHealedToTheNewMaximum()
	{
		OnTheField((battle, player, slime) =>
		{
			int xp = PlayerManager.xp;
			int enemyXP = slime.state.totalXP;
			slime.state.health = 1;
			battle.ApplyWeaponDamage(player, slime, player.transform.position, player.battleWeapon);
			Assert.True(slime.isDead);
			Assert.DoesNotContain(slime, battle.enemys);
			Assert.Equal(xp + enemyXP, PlayerManager.xp);

			// Two levels' XP and 3 more for a hurt player: two levels up, 3 left over, healed to the
			// new maximum.
			player.state.health = 10;
			int level = player.state.level;
			int maxHealth = player.state.totalMaxHealth;
			GameSystemData.Game game = GameManager.gameSystemData.game;
			PlayerManager.AddXP(game.GetXP(level + 1) - PlayerManager.xp + game.GetXP(level + 2) + 3);
			Assert.Equal(level + 2, player.state.level);
			Assert.Equal(3, PlayerManager.xp);
			Assert.True(player.state.totalMaxHealth > maxHealth);
			Assert.Equal(player.state.totalMaxHealth, player.state.health);
		});
	}

	[Fact]
	public void ThePlayersDeathLosesTheBattleWhichThenEnds()
	{
		InNewGame(battle =>
		{
			battle.StartBattle(1, 1);
			Frames(120);
			Assert.True(battle.isBattleEnabled);
			battle.KillPlayer();
			Assert.Equal(BattleManager.BattleResult.Lost, battle.battleResult);
			Assert.False(battle.player.gameObject.activeSelf);
			Frames(300);
			Assert.True(battle.isFinishedBattle);
			Assert.False(battle.battle.activeSelf);
			Assert.Equal(0, PlayerManager.instance.playerState.health);
		});
	}
}
