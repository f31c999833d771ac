// The enemies' skills (see SceneBattle.cs): skill objects under an enemy's prefab, each on an
// object of its own that the enemy makes its owner, which the enemy gets with its pooled copies.
// The golem boss calls a bat to its side when its rage behaviour uses the skill "golem_call",
// brings up a slime every 6 s, below half health fires rocks left and right in turn, and as it
// dies throws rocks both ways; its bat and slime die with it. The rocks take the skill data row
// "golem_rock".
using UnityEngine;

static partial class Scene
{
	static void EnemySkills(CharacterBehavior enemy)
	{
		if (enemy.name != "golem") return;
		GameObject rock = ProjectilePrefab("Rock");

		// The called bat: one at a time, over the golem's head.
		ActiveSkill call = Make<ActiveSkill>("golem_call", enemy.transform);
		call.cooldown.time = 3f;
		ActiveSkillEnemySpawn bat = Add<ActiveSkillEnemySpawn>(call.gameObject);
		bat.activeSkill = call;
		bat.enemyName = "bat";
		bat.count = 1;
		bat.offset = new Vector3(0f, 1.5f, 0f);
		bat.onDisabledKill = true;
		enemy.activeSkills.Add(call);

		// The rocks of its death.
		ActiveSkill throwSkill = Make<ActiveSkill>("golem_throw", enemy.transform);
		ActiveSkillProjectile burst = Add<ActiveSkillProjectile>(throwSkill.gameObject);
		burst.activeSkill = throwSkill;
		burst.projectileShooter = EnemyShooter("Burst", throwSkill.transform, enemy, rock, 0f);
		burst.projectileShooter.count = 2;
		burst.projectileShooter.angle = 180f;
		burst.movementsName = "straight";
		burst.setMovements = true;
		ActiveSkillEvent onDead = Add<ActiveSkillEvent>(throwSkill.gameObject);
		onDead.activeSkill = throwSkill;
		onDead.onDead = true;
		onDead.activeSkillProjectile = burst;

		// The slime it brings up, one at a time, in the field.
		PassiveSkillEnemySpawn slime = Make<PassiveSkillEnemySpawn>("golem_slime", enemy.transform);
		slime.time.time = 6f;
		slime.autoSpawn = true;
		slime.enemyName = "slime";
		slime.count = 1;
		slime.offset = new Vector3(-1.5f, 0f, 0f);
		slime.limit = new LimitedVector { min = new Vector3(0.5f, 0f, 0f), max = new Vector3(9.5f, 0f, 0f), x = true };
		slime.onDisabledKill = true;

		// The rocks below half health: left, then right, every 1.5 s.
		PassiveSkillMultiShooter rocks = Make<PassiveSkillMultiShooter>("golem_rocks", enemy.transform);
		rocks.shooter = new[] { EnemyShooter("Left", rocks.transform, enemy, rock, 180f), EnemyShooter("Right", rocks.transform, enemy, rock, 0f) };
		rocks.delay.time = 1.5f;
		rocks.startHealthValue = 0.5f;
	}

	// A shooter of the golem's rocks at the angle, a little above its feet, on the enemies' side.
	static ProjectileShooter EnemyShooter(string name, Transform parent, CharacterBehavior enemy, GameObject rock, float angle)
	{
		ProjectileShooter s = Make<ProjectileShooter>(name, parent);
		s.tag = "Enemy";
		s.shooter = enemy.transform;
		s.projectilePrefabs = new[] { rock };
		s.transform.localPosition = new Vector3(0f, 0.2f, 0f);
		s.transform.eulerAngles = new Vector3(0f, 0f, angle);
		ProjectileShooterSetValue setValue = Add<ProjectileShooterSetValue>(s.gameObject);
		setValue.projectileShooter = s;
		setValue.stateName = "golem_rock";
		setValue.values.life = 1.5f;
		setValue.values.speedScale = 0.5f;
		return s;
	}
}
