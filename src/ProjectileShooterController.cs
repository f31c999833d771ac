/*
 * Fires a ProjectileShooter repeatedly on a Timer, moving it before each shot, and ends a burst
 * after shootCount shots by despawning its SpawnObject. Shooting starts on spawn when autoShoot is
 * set, or when the onShoot or onDeadProjectile shooters raise their events. Update then ticks
 * shootDelay and calls Shoot each time the delay finishes. randomOffset and projectilePosition are
 * cleared in FinishShooting and OnDisable; shootCounter is cleared in FinishShooting and on spawn.
 */
using UnityEngine;

public class ProjectileShooterController : MonoBehaviour {
	public SpawnObject spawnObject;
	public ProjectileShooter projectileShooter;

	public ProjectileShooter onShoot;
	public ProjectileShooter onDeadProjectile;

	public int shootCounter;
	public int shootCount = 5;
	public Vector3 offset;
	public Vector3 eachOffset;

	public bool autoShoot = true;
	public Vector3 randomEachOffsetMin;
	public Vector3 randomEachOffsetMax;

	/// <summary>
	/// Sum of every random step since the burst began, so the random drift grows with each shot.
	/// </summary>
	[SerializeField]
	private Vector3 randomOffset;

	/// <summary>
	/// Position of the last projectile that died on onDeadProjectile; it is the base position when
	/// setPosition is on.
	/// </summary>
	[SerializeField]
	private Vector3 projectilePosition;

	public bool infinity;
	public bool setPosition;

	public Timer shootDelay;
	public bool shooting = false;

	public bool homingClosestEnemey;
	public float homingSpeed;

	void Awake () {
		if (spawnObject != null) {
			spawnObject.OnSpawn += HandleOnSpawn;
		}
		if (onShoot != null) {
			onShoot.OnShoot += HandleOnShoot;
		}
		if (onDeadProjectile != null) {
			onDeadProjectile.OnDeadProjectile += HandleOnDeadProjectile;
		}
	}

	void OnDestroy(){
		if (spawnObject != null) {
			spawnObject.OnSpawn -= HandleOnSpawn;
		}
		if (onShoot != null) {
			onShoot.OnShoot -= HandleOnShoot;
		}
		if (onDeadProjectile != null) {
			onDeadProjectile.OnDeadProjectile -= HandleOnDeadProjectile;
		}
	}

	void HandleOnSpawn () {
		//when spawnObject On Spawn start shot;
		if (autoShoot) {
			shootDelay.StartTimer ();
			StartAutoShooting ();
		}
		shootCounter = 0;
	}

	void HandleOnShoot () {
		StartAutoShooting ();
	}

	void HandleOnDeadProjectile (Projectile projectile, Projectile.EventType eventType) {
		projectilePosition = projectile.transform.position;
		StartAutoShooting ();
	}

	void OnDisable () {
		shooting = false;
		projectilePosition = Vector3.zero;
		randomOffset = Vector3.zero;
	}

	void Start () {
		
	}

	void Update () {
	
		if (projectileShooter == null) {
			return;
		}

		if (autoShoot && shooting) {
			shootDelay.UpdateTimer ();

			if (shootDelay.isFinished) {
				//shootDealy timer start;
				shootDelay.StartTimer ();
				//Shoot
				Shoot ();
			}
		}
	}

	public void StartAutoShooting () {
		shooting = true;
		autoShoot = true;
	}

	void FinishShooting () {
		if (spawnObject != null) {
			spawnObject.Despawn ();
		}
		shooting = false;
		shootCounter = 0;
		projectilePosition = Vector3.zero;
		randomOffset = Vector3.zero;
	}

	public void Shoot () {

		// Without setPosition the base is the shooter's current position, which the previous Shoot
		// already moved, so offsets build on the last shot's spot.
		Vector3 position = projectileShooter.transform.position;

		if (setPosition) {
			position = offset;
			if (onDeadProjectile != null) {
				position += projectilePosition; 
			}
		}

		float randomX = Random.Range (randomEachOffsetMin.x, randomEachOffsetMax.x);
		float randomY = Random.Range (randomEachOffsetMin.y, randomEachOffsetMax.y);

		randomOffset += new Vector3 (randomX, randomY, 0);

		// Example: eachOffset (1, 0, 0) on the third shot (shootCounter 2) adds 2 on x.
		Vector3 eachPos = eachOffset * shootCounter;

		position += eachPos;
		position += randomOffset;

		Vector3 movePosition = Vector3.zero;
		// Homing shifts the position by homingSpeed along the unit direction to the nearest enemy;
		// if no enemy is found there is no shift.
		if (homingClosestEnemey) {
			CharacterBehavior target = BattleManager.instance.SearchClosestEnemy (projectileShooter.transform.position, float.PositiveInfinity);

			if (target != null) {
				Vector3 homingPosition = target.transform.position - projectileShooter.transform.position;
				homingPosition.Normalize ();
				movePosition += homingPosition * homingSpeed;
			}
		}
		position += movePosition;

		projectileShooter.transform.position = position;
		projectileShooter.Shoot (false);

		// With infinity set, the counter never grows, so the burst only ends if shootCount is 0 or
		// less; otherwise shootCount 5 finishes on the fifth shot.
		if (infinity == false) {
			shootCounter++;
		}

		if (shootCounter >= shootCount) {
			FinishShooting ();
		}
	}

	/// <summary>
	/// Counts shots the same way as Shoot, but fires the child shooters without moving anything.
	/// </summary>
	public void ChildrenShoot () {
		projectileShooter.ChildrenShoot (false, false);
		if (infinity == false) {
			shootCounter++;
		}

		if (shootCounter >= shootCount) {
			FinishShooting ();
		}
	}
}
