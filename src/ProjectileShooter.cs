using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Fires count projectiles per shot from its own position, taken from the pool by the names of
/// projectilePrefabs, and relays what happens to them through its events. shooter is the character
/// the shots belong to: hits are credited to it, and the projectiles take this object's tag.
/// </summary>
public class ProjectileShooter : MonoBehaviour {

	/// <summary>
	/// One projectile of a shot: angle in degrees before the inverse mirror, and where it starts.
	/// </summary>
	public class Data {
		public float angle;
		public Vector3 position;
	}

	public Transform shooter;
	public CharacterMotor motor;

	/// <summary>
	/// Mirrors the shots left to right: an angle a flies at 180 - a, and the projectiles' movements
	/// turn the other way.
	/// </summary>
	public bool inverse;

	/// <summary>
	/// Takes inverse from the motor's facing (Left is inverse) at each shot.
	/// </summary>
	public bool setMotorDirection;

	public int count = 1;

	/// <summary>
	/// Degrees between neighbouring projectiles of one shot, spread evenly around the shot's angle:
	/// count 3 and angle 15 fire at -15, 0 and 15.
	/// </summary>
	public float angle;

	/// <summary>
	/// With setAngle the shot's angle is this object's z rotation; without it the shot aims at 0.
	/// </summary>
	public bool setAngle = true;

	/// <summary>
	/// Each projectile's angle is moved by a random amount between -noise and noise degrees.
	/// </summary>
	public float noise;

	/// <summary>
	/// randomPosition moves the whole shot, eachRandomPosition each projectile on its own.
	/// </summary>
	public RandomVector randomPosition;
	public RandomVector eachRandomPosition;

	/// <summary>
	/// Each projectile is a copy of one of these, picked at random and spawned by its name.
	/// </summary>
	public GameObject[] projectilePrefabs;

	/// <summary>
	/// Movements given to the projectiles of shots that set movements; empty keeps their own.
	/// </summary>
	public string movementsName = string.Empty;

	public bool autoShoot;
	public Timer autoShootTimer;

	/// <summary>
	/// The projectiles of this shooter that are still flying.
	/// </summary>
	public List<Projectile> projectileList = new List<Projectile> ();

	public event Action OnShoot;
	public event Action<Projectile> OnSpawnProjectile;
	public event Action<Projectile, Data> OnShootProjectile;
	public event Action<List<Projectile>> OnShootProjectiles;
	public event Action<Projectile, CharacterBehavior> OnCollideEnemey;
	public event Action<Projectile, GameObject> OnCollideWall;
	public event Action<Projectile, GameObject> OnCollideGround;
	public event Action<Projectile, Projectile.EventType> OnDeadProjectile;
	public event Action<Projectile> OnSpriteEvent;

	/// <summary>
	/// The shooters carried by the flying projectiles, which ChildrenShoot fires.
	/// </summary>
	public List<ProjectileShooter> children {
		get {
			List<ProjectileShooter> list = new List<ProjectileShooter> ();
			foreach (Projectile p in projectileList) {
				ProjectileShooter child = p.GetComponent<ProjectileShooter> ();
				if (child != null) {
					list.Add (child);
				}
			}
			return list;
		}
	}

	/// <summary>
	/// While autoShoot is on, shoots at once and then each time autoShootTimer runs out.
	/// </summary>
	void Update () {
		if (!autoShoot) {
			return;
		}
		autoShootTimer.UpdateTimer ();
		if (autoShootTimer.isFinished) {
			Shoot ();
			autoShootTimer.StartTimer ();
		}
	}

	/// <summary>
	/// OnShoot comes first, so handlers can prepare the shot; then each projectile is spawned,
	/// announced by OnSpawnProjectile, launched and announced by OnShootProjectile; OnShootProjectiles
	/// ends the shot. With setMovements false the projectiles keep their own movements.
	/// </summary>
	public void Shoot (bool setMovements = true) {
		if (setMotorDirection && motor != null) {
			inverse = motor.direction == Direction.Left;
		}

		if (OnShoot != null) {
			OnShoot ();
		}

		List<Projectile> projectiles = new List<Projectile> ();
		Vector3 position = transform.position + randomPosition.random;
		float shotAngle = setAngle ? transform.eulerAngles.z : 0f;

		for (int i = 0; i < count; i++) {
			Data data = new Data ();
			data.angle = shotAngle + angle * (i - (count - 1) / 2f) + UnityEngine.Random.Range (-noise, noise);
			data.position = position + eachRandomPosition.random;

			Projectile projectile = SpawnProjectile (data);
			if (projectile == null) {
				continue;
			}

			if (OnSpawnProjectile != null) {
				OnSpawnProjectile (projectile);
			}
			projectile.Shoot (inverse ? 180f - data.angle : data.angle, setMovements ? movementsName : string.Empty);
			if (OnShootProjectile != null) {
				OnShootProjectile (projectile, data);
			}
			projectiles.Add (projectile);
		}

		if (OnShootProjectiles != null) {
			OnShootProjectiles (projectiles);
		}
	}

	/// <summary>
	/// The projectile belongs to this shooter before its OnSpawn handlers run; a shooter it carries
	/// fires for the same character, facing and side.
	/// </summary>
	Projectile SpawnProjectile (Data data) {
		if (projectilePrefabs.Length == 0) {
			return null;
		}
		GameObject prefab = projectilePrefabs [UnityEngine.Random.Range (0, projectilePrefabs.Length)];

		Projectile projectile = null;
		SpawnObject spawnObject = Singleton<SpawnManager>.instance.Spawn (prefab.name, (GameObject go) => {
			projectile = go.GetComponent<Projectile> ();
			if (projectile == null) {
				return;
			}
			go.transform.position = data.position;
			foreach (Transform t in go.GetComponentsInChildren<Transform> (true)) {
				t.tag = tag;
			}
			projectile.projectileShooter = this;
			projectile.shooter = shooter;
			projectile.inverse = inverse;

			ProjectileShooter child = go.GetComponent<ProjectileShooter> ();
			if (child != null) {
				child.shooter = shooter;
				child.motor = motor;
				child.inverse = inverse;
			}
			projectileList.Add (projectile);
		});

		// A copy that is not a projectile goes straight back to the pool.
		if (spawnObject != null && projectile == null) {
			spawnObject.Despawn ();
		}
		return projectile;
	}

	/// <summary>
	/// Fires the shooters of the flying projectiles; with once each of those projectiles is spent by
	/// its shot.
	/// </summary>
	public void ChildrenShoot (bool setMovements, bool once) {
		foreach (Projectile p in new List<Projectile> (projectileList)) {
			ProjectileShooter child = p.GetComponent<ProjectileShooter> ();
			if (child == null) {
				continue;
			}
			child.Shoot (setMovements);
			if (once) {
				p.Kill (Projectile.EventType.Kill);
			}
		}
	}

	public void CollideEnemy (Projectile projectile, CharacterBehavior enemy) {
		if (OnCollideEnemey != null) {
			OnCollideEnemey (projectile, enemy);
		}
	}

	public void CollideWall (Projectile projectile, GameObject wall) {
		if (OnCollideWall != null) {
			OnCollideWall (projectile, wall);
		}
	}

	public void CollideGround (Projectile projectile, GameObject ground) {
		if (OnCollideGround != null) {
			OnCollideGround (projectile, ground);
		}
	}

	public void SpriteEvent (Projectile projectile) {
		if (OnSpriteEvent != null) {
			OnSpriteEvent (projectile);
		}
	}

	/// <summary>
	/// The projectile stops being tracked before the handlers hear of its death.
	/// </summary>
	public void DeadProjectile (Projectile projectile, Projectile.EventType eventType) {
		projectileList.Remove (projectile);
		if (OnDeadProjectile != null) {
			OnDeadProjectile (projectile, eventType);
		}
	}
}
