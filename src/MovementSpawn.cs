using UnityEngine;

public class MovementSpawn : MonoBehaviour {
	public SpawnObject spawnObject;
	public ProjectileShooter projectileShooter;

	public tk2dSprite sprite;

	public Timer timer;

	public System.Action<MovementSpawn> OnSpawn;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		timer.UpdateTimer();

		if (timer.isFinished) {
			if (OnSpawn != null) {
				// Listeners run before the despawn, while this object is still active.
				OnSpawn(this);
			}

			spawnObject.Despawn();
		}
	}

	void OnEnable () {
		timer.StartTimer();
	}
}
