/*
 * Runs one enemy pack of a wave. StartSpawn loads the wave entry and its counts, then each delay
 * tick gives every member with spawns left one spawn point through BattleManager, and those points
 * call back into the public Spawn to create enemies. When a tick finds nothing left, the pack
 * reports to BattleManager and flags itself finished for the owning BattleWave to poll.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

[Serializable]
public class BattlePack {

	public BattleData battleData;
	public int packID;

	public int level = 1;

	[NonSerialized]
	private BattleWave battle;

	public BattleData.Wave wave;

	public int[] count;
	public int[] counter;
	public int totalCount = 0;

	public Timer delay;

	public bool isFinished { get; private set; }

	public bool spawnChampion = false;

	public BattleWave battleWave {
		get { return this.battle; }
	}

	public int totalCounter {
		get {
			return counter.Sum();
		}
	}

	public int remaining {
		get { return totalCount - totalCounter; }
	}

	public BattlePack()
	{
		// Starts finished so Update does nothing until StartSpawn runs.
		this.isFinished = true;
	}

	public void StartSpawn(int id, int level, BattleWave battle)
	{
		this.packID = id;
		this.isFinished = false;
		this.spawnChampion = false;
		this.battle = battle;
		this.wave = battleData.GetWave(packID);
		// A wave level of 0 means the pack takes the level passed in by the wave.
		if(this.wave.level == 0)
			this.level = level;
		else
			this.level = this.wave.level;

		if(this.wave.music != string.Empty)
		{
			UniMusic.volume = 1f;
			UniMusic.pitch = 1f;
			UniMusic.Play(this.wave.music);
		}

		// Only the counts are set here; the first spawn waits for one full delay.
		SpawnPack();
		delay.StartTimer();
	}

	void Finish()
	{
		BattleManager.FinishPack();
		this.isFinished = true;
	}

	public void Update()
	{
		if(this.isFinished)
			return;

		delay.UpdateTimer();
		if(this.delay.isFinished)
		{
			Spawn();
            delay.StartTimer();
		}
	}

	public bool IsRestriction(string name)
	{
		int index = this.wave.member.ToList().IndexOf(name);
		if(index >= this.wave.restriction.Length)
			return false;
		int restriction = this.wave.restriction[index];
		if(BattleManager.EnemyCount(name) >= restriction)
			return true;
		return false;
	}

	public void Spawn(string name, Vector3 position, int level)
	{
		bool isChampion = false;
		// At most one champion per StartSpawn: each enemy before the pick has a 50% chance, and
		// once totalCounter reaches totalCount with no champion yet, the next enemy spawned is
		// forced to be one.
		if(!this.spawnChampion)
		{
			if(this.totalCounter >= this.totalCount)
			{
				isChampion = true;
				this.spawnChampion = true;
			}
			else
			{
				if(UnityEngine.Random.value <= 0.5f)
				{
					isChampion = true;
					this.spawnChampion = true;
				}
			}
		}

		// The wave's champion list is preferred, then the battle data's, and an empty list is
		// passed when neither has entries.
		var championList = new List<string>();
		if(wave.champion != null && wave.champion.Length != 0)
			championList = new List<string>(wave.champion);
		else if(this.battle.data.champion != null && this.battle.data.champion.Length != 0)
			championList = new List<string>(this.battle.data.champion);
		BattleManager.instance.SpawnEnemy(name, position, level, "default", isChampion, championList, null);
	}

	void Spawn()
	{
		bool finished = true;

		for (int i = 0; i < wave.member.Length; i++)
		{
			// finished stays true only when every member is used up, so the pack ends once no
			// member has spawns left.
			if(counter[i] >= count[i])
			{
				continue;
			}
			else
			{
				finished = false;
				BattleManager.instance.SetSpawnPoint(wave.member[i], 1, level, this);
				counter[i]++;
			}
		}

		// Example: numbers {2,1} make tick one assign {1,1} and tick two {2,1}; tick three finds
		// nothing left and finishes.
		if(finished)
		{
			Finish();
		}

	}

	void SpawnPack()
	{
		count = new int[wave.member.Length];
		counter = new int[wave.member.Length];
		totalCount = 0;
		
		for (int i = 0; i < wave.member.Length; i++)
		{
			count[i] = this.wave.number[i];
			counter[i] = 0;
			totalCount += this.wave.number[i];
		}
	}
}
