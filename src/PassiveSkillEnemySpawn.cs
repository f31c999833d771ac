/*
 * Spawns enemyName enemies near the owner on a timer, on the owner's death, or at a position given
 * by another component through Spawn. Spawning is gated by the owner's level, by a cap on all
 * enemies in the battle, and by a cap on this component's living spawns. Those spawns are tracked
 * in list only when count is nonzero. With onDisabledKill, the owner's death also kills every
 * tracked spawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassiveSkillEnemySpawn : PassiveSkill {
    public string enemyName;
    public bool autoSpawn;
    public bool champion;
    public List<string> championNames;
    public int spawnCount = 1;
    public Vector3 offset;
    public RandomVector random;
    public LimitedVector limit;
    public int count;
	public int enemyCount;
    public int level;

    public List<CharacterBehavior> list;

	public int enemys;

    public bool onDead;
	public bool onDisabledKill;

	void Start() {
        characterBehavior.OnDead += HandleOnDead;
	}

	void OnDestroy() {
        if(characterBehavior == null)
            return;
		characterBehavior.OnDead -= HandleOnDead;
	}

	void KillAll() {
		list.ForEach(e=>{
			e.Kill();
		});
		list.Clear();
	}

    void HandleOnDead() {
        if(onDead)
            Spawn();

		if (onDisabledKill)
			KillAll ();
    }
    void OnEnable() {
        time.StartTimer();
    }

    void Update() {
        if(autoSpawn == false)
            return;

        time.UpdateTimer();
        if(time.isFinished) {
            time.StartTimer();
            Spawn();
        }
    }

    void Spawn() {
        Spawn(transform.position);
    }

    public void Spawn(Vector3 position) {
        if (level != 0)
        {
            if (characterBehavior.state.level < level)
                return;
        }
		
		// enemyCount caps the battle-wide enemy total; zero means no cap.
		enemys = BattleManager.instance.enemys.Count;
		if (enemyCount != 0 && enemys >= enemyCount)
        	return;
			
		if (count != 0) {
			// Dead entries are pruned before the cap check, so only living spawns count toward
			// count.
			list.RemoveAll (r=> {
				return r.isDead == true;
			});
		}
		
        // The cap is checked once before the loop, so a batch can overshoot it: with count 2, one
        // living spawn and spawnCount 3, the list reaches 4.
        if(count != 0 && list.Count >= count)
			return;
		
		for(int i = 0; i < spawnCount; i++) {
			Vector3 pos = position + offset + random.random;
			pos = limit.Limit(pos);
			
			CharacterBehavior spawn = BattleManager.instance.SpawnEnemy(enemyName, pos, characterBehavior.state.level, "default", champion, championNames);
			// A failed spawn abandons the rest of the batch.
			if(spawn == null)
				return;
			
			if (count != 0) {
				list.Add (spawn);
			}
		}
    }
}
