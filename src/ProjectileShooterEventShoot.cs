/*
 * Chains secondary shooters off a main ProjectileShooter's events: on a projectile's enemy, wall
 * or ground collision, its death, or a sprite event, the matching shooter is moved to that
 * projectile and fired once. Two timers add periodic firing. shootDelay restarts itself each time
 * it finishes and fires autoShooter from each live projectile. timer starts whenever projectiles
 * are shot and fires timeShooter from each of them. Handlers are wired once in Start, and only for
 * shooters that are assigned.
 */
using UnityEngine;

public class ProjectileShooterEventShoot : MonoBehaviour {
	public bool x = true;
	public bool y = true;
	public bool z = true;
	public ProjectileShooter projectileShooter;
	public ProjectileShooter collideEnemyShooter;
	public ProjectileShooter collideWallShooter;
	public ProjectileShooter collideGroundShooter;

	public ProjectileShooter deadShooter;
	public ProjectileShooter autoShooter;
	public Timer shootDelay;

	public ProjectileShooter timeShooter;
	public Timer timer;

	public ProjectileShooter spriteEventShooter;

	public int enemyHitShootLimit;

	public bool setGroundPoint;
	public Vector3 offset;

	public bool startSetEvent;

	void Start () {
		if (projectileShooter == null) {
			return;
		}

		// startSetEvent wires only the death handler and skips every other subscription.
		if (startSetEvent) {
			projectileShooter.OnDeadProjectile += HandleOnDeadProjectile;
			return;
		}

		if (collideEnemyShooter != null) {
			projectileShooter.OnCollideEnemey += HandleOnCollideEnemey;
		}

		if (collideWallShooter != null) {
			projectileShooter.OnCollideWall += HandleOnCollideWall;
		}

		if (collideGroundShooter != null) {
			projectileShooter.OnCollideGround += HandleOnCollideGround;
		}

		if (deadShooter != null) {
			projectileShooter.OnDeadProjectile += HandleOnDeadProjectile;
		}
		if (spriteEventShooter != null) {
			projectileShooter.OnSpriteEvent += HandleOnSpriteEvent;
		}
		if (autoShooter != null) {
			shootDelay.OnFinish += HandleOnFinish;
		}

		if (timeShooter != null) {
			projectileShooter.OnShootProjectiles += HandleOnShootProjectiles;
			timer.OnFinish += HandleOnTimerFinished;
		}
	}

	/// <summary>
	/// Both timers tick every frame whether or not their shooters are set; shootDelay is restarted
	/// as soon as it finishes, so it repeats.
	/// </summary>
	void Update () {
		shootDelay.UpdateTimer ();
		if (shootDelay.isFinished) {
			shootDelay.StartTimer ();
		}

		timer.UpdateTimer ();
	}

	void HandleOnShootProjectiles (System.Collections.Generic.List<Projectile> projectiles) {
		Debug.LogError ("timer start");
		timer.StartTimer ();
	}

	/// <summary>
	/// Fires timeShooter from each active projectile.
	/// </summary>
	void HandleOnTimerFinished () {
		Debug.LogError ("timer shoot");
		if (projectileShooter.projectileList.Count == 0) {
			return;
		}

		projectileShooter.projectileList.ForEach ((Projectile p) => {
			if (p.gameObject.activeSelf) {
				SetPosition (timeShooter, p);
				timeShooter.Shoot (false);
			}
		});
	}

	void HandleOnFinish () {
		if (projectileShooter.projectileList.Count == 0) {
			return;
		}

		projectileShooter.projectileList.ForEach ((Projectile p) => {
			if (p.gameObject.activeSelf) {
				SetPosition (autoShooter, p);
				autoShooter.Shoot (false);
			}
		});
	}


	void HandleOnSpriteEvent (Projectile projectile) {
		SetPosition (spriteEventShooter, projectile);
		spriteEventShooter.Shoot (false);
	}

	void HandleOnDeadProjectile (Projectile projectile, Projectile.EventType type) {
		// Needed because the startSetEvent path subscribes this handler without checking
		// deadShooter.
		if (deadShooter == null) {
			return;
		}
		SetPosition (deadShooter, projectile);
		deadShooter.Shoot (false);
	}

	void HandleOnCollideEnemey (Projectile projectile, CharacterBehavior enemy) {

		// Zero means no limit. Otherwise enemyHitCount minus one is compared: with limit 2, hit
		// counts 1 and 2 fire, and count 3 (3 - 1 = 2) returns.
		if (enemyHitShootLimit != 0) {
			if (projectile.enemyHitCount - 1 >= enemyHitShootLimit) {
				return;
			}
		}
		SetPosition (collideEnemyShooter, projectile);

		collideEnemyShooter.Shoot (false);
	}

	void HandleOnCollideWall (Projectile projectile, GameObject wall) {
		SetPosition (collideWallShooter, projectile);
		collideWallShooter.Shoot (false);
	}

	/// <summary>
	/// Copies only the enabled axes from the projectile, keeps the shooter's own value on the
	/// others, then adds offset. Example: only x on, projectile (4, 2, 0), shooter (0, 5, 0) and
	/// offset (1, 0, 0) give (5, 5, 0).
	/// </summary>
	void SetPosition(ProjectileShooter shooter, Projectile projectile) {

		Vector3 projectileP = projectile.transform.position;
		Vector3 p = shooter.transform.position;

		if (x) {
			p.x = projectileP.x;
		}
		if (y) {
			p.y = projectileP.y;
		}
		if (z) {
			p.z = projectileP.z;
		}
		shooter.transform.position = p + offset;

	}

	/// <summary>
	/// setGroundPoint drops the position onto the ground's y; unlike SetPosition, offset is not
	/// added here.
	/// </summary>
	void HandleOnCollideGround (Projectile projectile, GameObject ground) {
		Vector3 position = Vector3.zero;
		if (setGroundPoint) {
			position = projectile.transform.position;
			position.y = ground.transform.position.y;
		} else {
			position = projectile.transform.position;
		}
		Vector3 p = collideGroundShooter.transform.position;
		if (x) {
			p.x = position.x;
		}
		if (y) {
			p.y = position.y;
		}
		if (z) {
			p.z = position.z;
		}
		collideGroundShooter.transform.position = p;
		collideGroundShooter.Shoot (false);
	}

	void OnEnabled () {
	}
}
