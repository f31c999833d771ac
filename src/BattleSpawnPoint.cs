/*
 * Spawn point that, once StartSpawn arms it, spawns one enemy per delay tick through its
 * BattlePack until its count runs out, then despawns itself.
 */
using UnityEngine;

public class BattleSpawnPoint : MonoBehaviour {

	public string spawn;
	public int count = 0;
	public int counter = 0;
	public Timer delay;
	public bool isEnabled = false;
	public SpawnObject spawnObject;
	public int level = 1;

	public BattlePack battlePack;

	public void StartSpawn(string spawn, int count, int level, BattlePack battlePack)
	{
		this.spawn = spawn;
		this.count = count;
		this.level = level;

		this.counter = count;
		this.isEnabled = true;

		this.delay.StartTimer();

		this.battlePack = battlePack;
	}

	void Start()
	{
		this.spawnObject = GetComponent<SpawnObject>();
	}

	void Update()
	{
		if(!this.isEnabled)
			return;

		delay.UpdateTimer();

		if(delay.isFinished)
			_Spawn();
	}

	void _Spawn()
	{
		// With a count of 1 the point lives two delays: one to spawn, one to find the counter
		// empty and finish.
		if(counter <= 0)
		{
			Finish();
			return;
		}

		delay.StartTimer();
		counter--;

		battlePack.Spawn(this.spawn, this.transform.position, this.level);
	}

	public void Finish()
	{
		if(!isEnabled)
			return;

		counter = 0;
		isEnabled = false;
		spawnObject.Despawn();
	}
}
