/*
 * Counts OnShoot events from projectileShooter; when shootLimit is on and the count reaches limit,
 * it despawns spawnObject, so with limit 3 the third and every later shot despawn. Initialize
 * resets the count.
 */
using UnityEngine;

public class ProjectileShooterUtility : MonoBehaviour {

	[SerializeField]
	private SpawnObject spawnObject;
	[SerializeField]
	private ProjectileShooter projectileShooter;
	[SerializeField]
	private int _shootCounter;

	public bool shootLimit;
	public int limit;

	public int shootCounter {
		get {
			return _shootCounter;
		}
		private set {
			_shootCounter = value;
		}
	}

	public void Initialize () {
		shootCounter = 0;
	}

	void Awake () {
		if (projectileShooter != null) {
			projectileShooter.OnShoot += HandleOnShoot;
		}	
	}

	void HandleOnShoot () {
		shootCounter++;
		if (shootLimit && shootCounter >= limit) {
			if (spawnObject != null) {
				spawnObject.Despawn ();
			}
			
		}
	}

	void Update () {
	}
}
