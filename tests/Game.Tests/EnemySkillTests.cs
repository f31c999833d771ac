using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Xunit;
using static HostRun;

/// <summary>The enemies' skills: the golem boss's, as host/SceneEnemySkills.cs gives them.</summary>
public class EnemySkillTests
{
	// The golem in its rage on the field: its behaviour's skill calls one bat, its timer brings up
	// one slime, below half health it fires rocks left and right in turn, and as it dies it throws
	// rocks both ways and its bat and slime die with it; nothing logs an error.
	[Fact]
	public void TheGolemCallsABatBringsUpASlimeAndThrowsRocks()
	{
		List<string> errors = new List<string>();
		Application.LogCallback log = (text, trace, type) => { if (type == LogType.Exception || type == LogType.Error) errors.Add(text); };
		Application.logMessageReceived += log;
		try
		{
			InNewGame(() =>
			{
				BattleManager battle = BattleManager.instance;
				battle.battle.SetActive(true);
				battle.isEnded = false;
				battle.SetPlayer();
				CharacterBehavior player = battle.player;
				// The player dodges every blow and its sword is put away, so that only the test takes
				// the golem's health down.
				player.state.dodgeChance = 1f;
				player.battleWeapon.GetComponent<Collider2D>().enabled = false;
				CharacterBehavior golem = battle.SpawnEnemy("golem", new Vector3(7f, 0f, 0f), 3, "default", false, null);
				Dictionary<string, int> shots = new Dictionary<string, int> { { "Burst", 0 }, { "Left", 0 }, { "Right", 0 } };
				foreach (ProjectileShooter s in golem.GetComponentsInChildren<ProjectileShooter>(true))
					s.OnShootProjectile += (p, d) => shots[s.name]++;
				int Count(string name) => battle.enemys.Count(e => e.name == name && !e.isDead);

				// Its rage, as its behaviour data turns to it after a while.
				Frames(1);
				golem.battleBehaviour.ChangeBehaviour("golem_rage");
				Frames(60);
				Assert.Equal(1, Count("bat"));
				Assert.Equal(0, Count("slime"));
				Frames(360);
				Assert.Equal(1, Count("bat"));
				Assert.Equal(1, Count("slime"));

				Assert.Equal(0, shots["Left"] + shots["Right"]);
				golem.state.health = golem.state.totalMaxHealth / 3;
				Frames(200);
				Assert.True(shots["Left"] >= 1 && shots["Right"] >= 1);

				Assert.Equal(0, shots["Burst"]);
				golem.Kill();
				Assert.Equal(2, shots["Burst"]);
				Frames(10);
				Assert.DoesNotContain(battle.enemys, e => !e.isDead);
			});
			Assert.Empty(errors);
		}
		finally
		{
			Application.logMessageReceived -= log;
		}
	}
}
