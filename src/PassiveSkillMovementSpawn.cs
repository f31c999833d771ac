/*
 * Each time spawnTimer expires, launches count pooled MovementSpawn objects from the owner with a
 * random upward push. When one reports through OnSpawn, the skill fires projectileShooter from
 * that spot and has the linked enemy spawner spawn there. Pending objects are tracked so that
 * OnDisable can drop their callbacks.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassiveSkillMovementSpawn : PassiveSkill {
	public string sprite;
	public float movementTime;
	public bool randomTime;
	public float minTime;
	public float maxTime;
	public int count = 1;
	public Timer spawnTimer;
	public ProjectileShooter projectileShooter;
	public PassiveSkillEnemySpawn spawn;
    public Vector2 minForce = new Vector2(180, 240);
    public Vector2 maxForce = new Vector2(240, 320);

    public List<MovementSpawn> movements;

    public void SetField() {
		//생성
		SpawnObject spawnObject = SpawnManager.instance.Spawn("MovementSpawn");
		if(spawnObject == null)
            return;
		
        // This local spawn shadows the PassiveSkillEnemySpawn field of the same name for the rest
        // of SetField.
        MovementSpawn spawn = spawnObject.GetComponent<MovementSpawn>();

        float time = movementTime;
        if (randomTime)
        {
            time = Random.Range(minTime, maxTime);
        }
        spawn.timer.time = time;

        spawn.sprite.SetSprite(sprite);

        spawn.transform.position = characterBehavior.transform.position;
        Vector3 local = spawn.transform.localPosition;
        local.z = 0;
        spawn.transform.localPosition = local;

        float x = 0;
        float y = Random.Range(minForce.y, maxForce.y);
        // Horizontal force goes left or right with equal odds, mirrored from the same range;
        // vertical force always lies between minForce.y and maxForce.y.
        if(Random.value < 0.5f) {
            x = Random.Range(-minForce.x, -maxForce.x);
        }
        else {
            x = Random.Range(minForce.x, maxForce.x);
        }
        spawn.GetComponent<Rigidbody2D>().AddForce(new Vector2(x, y));

		spawn.OnSpawn += HandleOnSpawn;

        movements.Add(spawn);
    }

	public void OnEnable() {
		spawnTimer.StartTimer();
	}

	public void OnDisable() {
		movements.ForEach(m =>{
			m.OnSpawn -= HandleOnSpawn;
		});
		movements.Clear();
	}

	public void HandleOnSpawn (MovementSpawn movementSpawn) {
		if (projectileShooter != null) {
			projectileShooter.transform.position = movementSpawn.transform.position;
			projectileShooter.Shoot(false);
		}
		if(spawn != null)
		
			spawn.Spawn (movementSpawn.transform.position);
		
		// Each object triggers this callback once, since it unsubscribes and leaves the pending
		// list here.
		movementSpawn.OnSpawn -= HandleOnSpawn;
		movements.Remove(movementSpawn);
	}

	public void Start () {
	
	}
	
	public void Update () {
		spawnTimer.UpdateTimer();
		if (spawnTimer.isFinished) {
			spawnTimer.StartTimer();
			
			for(int i = 0; i < count; i++)
				SetField();
		}
	}
}
