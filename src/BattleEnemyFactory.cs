using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Makes enemies: takes the enemy of that name from the pool and sets it up from the character
/// state data (stats for its level, champion state, place, facing, spawn shadow) before starting
/// its behaviour against the player.
/// </summary>
public class BattleEnemyFactory : MonoBehaviour
{
	public CharacterStateData stateData;
	public BattleBehaviourData behaviourData;

	/// <summary>
	/// Levels added to every enemy of the current wave; BattleWave sets it back to 0 at each wave.
	/// </summary>
	public int waveLevel;

	/// <summary>
	/// The "default" behaviour is the enemy's own, the behaviour row named after the enemy. With
	/// spawn data the enemy first shows as a shadow when defaultSpawnBehaviour is set, and starts
	/// with the given spawn behaviour only when startSpawnBehaviour is set. Returns null for an
	/// enemy with no state data or no pooled prefab.
	/// </summary>
	public CharacterBehavior SpawnEnemy(string name, Vector3 position, int level, string behaviour, bool champion, List<string> championNames, BattleManager.SpawnData spawnData)
	{
		CharacterState data = stateData.GetData(name);
		if (data == null)
		{
			Debug.LogError("BattleEnemyFactory: no character state named " + name);
			return null;
		}

		SpawnObject spawnObject = Singleton<SpawnManager>.instance.Spawn(name);
		if (spawnObject == null)
		{
			return null;
		}

		CharacterBehavior enemy = spawnObject.GetComponent<CharacterBehavior>();
		// BattleManager counts enemies of a kind by object name.
		enemy.name = name;

		// Under the enemies' parent, whose child count tells the battle whether enemies are left.
		enemy.transform.SetParent(BattleManager.instance.enemysParent, false);
		if (spawnData != null && !spawnData.absolute)
		{
			enemy.transform.localPosition = position;
		}
		else
		{
			enemy.transform.position = position;
		}

		SetState(enemy, data, level, champion, championNames);
		SetSpawnData(enemy, spawnData);

		string behaviourName = behaviour;
		if (behaviour == "default" || (spawnData != null && !spawnData.startSpawnBehaviour))
		{
			behaviourName = name;
		}

		if (enemy.battleBehaviour != null)
		{
			enemy.battleBehaviour.target = BattleManager.instance.player;
			enemy.battleBehaviour.StartBehaviour(behaviourName);
		}

		return enemy;
	}

	/// <summary>
	/// A fresh state from the data at the spawn level plus the wave's and the extra monster
	/// levels, grown by the enemy state rate, at full health.
	/// </summary>
	private void SetState(CharacterBehavior enemy, CharacterState data, int level, bool champion, List<string> championNames)
	{
		CharacterState state = new CharacterState();
		state.Set(data);
		state.defaultState = data;
		state.level = level + waveLevel + BattleManager.monsterExtraLevel;
		state.waveLevel = waveLevel;
		state.champion = champion;
		state.SetLevel(GameManager.gameSystemData.enemyStateRate);
		state.SetEquipment();
		state.ResetEffect();
		state.health = state.totalMaxHealth;
		enemy.state = state;

		if (enemy.characterSprite != null)
		{
			enemy.characterSprite.scale = data.scale;
		}

		if (champion)
		{
			AddChampionState(enemy, state.level, championNames);
		}
	}

	/// <summary>
	/// The champion state is drawn from the wave's champion names, or else from the battle data's
	/// champions of the rank for the enemy's level.
	/// </summary>
	private void AddChampionState(CharacterBehavior enemy, int level, List<string> championNames)
	{
		string championName = string.Empty;
		if (championNames != null && championNames.Count > 0)
		{
			championName = championNames[Random.Range(0, championNames.Count)];
		}
		else
		{
			BattleData battleData = BattleManager.battleData;
			championName = battleData.GetChampion(battleData.GetRank(level));
		}

		CharacterState championState = stateData.GetSkillData(championName);
		if (championState == null)
		{
			return;
		}

		BattleManager.AddStateEffect(enemy, championState, enemy, false);
		enemy.state.SetTotalEffect();
		enemy.state.health = enemy.state.totalMaxHealth;
	}

	/// <summary>
	/// Facing, angle, layer and wall and ceiling passing from the spawn data, and the spawn shadow;
	/// without spawn data the enemy faces the player and comes in as a shadow.
	/// </summary>
	private void SetSpawnData(CharacterBehavior enemy, BattleManager.SpawnData spawnData)
	{
		BattleSpawnShadow shadow = enemy.GetComponent<BattleSpawnShadow>();

		if (spawnData == null)
		{
			CharacterBehavior player = BattleManager.instance.player;
			enemy.motor.direction = player.transform.position.x < enemy.transform.position.x ? Direction.Left : Direction.Right;

			if (shadow != null)
			{
				shadow.Activate();
			}
			return;
		}

		enemy.motor.direction = spawnData.direction;

		if (enemy.characterSprite != null)
		{
			enemy.characterSprite.sprite.transform.localEulerAngles = new Vector3(0f, 0f, spawnData.anagle);
		}

		if (!string.IsNullOrEmpty(spawnData.layer))
		{
			enemy.gameObject.layer = LayerMask.NameToLayer(spawnData.layer);
		}

		if (spawnData.ignoreCeiling)
		{
			enemy.state.ingnoreCeiling = true;
		}

		if (shadow == null)
		{
			return;
		}

		if (spawnData.defaultSpawnBehaviour)
		{
			shadow.ignoreAll = spawnData.ignoreAll;
			shadow.ignoreWall = spawnData.ignoreWall;
			shadow.alphaFade = spawnData.aplhaFade;
			shadow.Activate();
		}
		else
		{
			shadow.Finish();
		}
	}
}
