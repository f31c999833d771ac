using System;
using UnityEngine;

/// <summary>
/// One shot of a ProjectileShooter. Damage is dealt by the characters it touches
/// (CharacterColliderEvent -> BattleManager, with state as the attack state and the shooter's
/// character as the source), which then report the hit through CollideEnemy. It dies when its life
/// runs out, when a hit uses up its pierce, or when Kill is called.
/// </summary>
public class Projectile : MonoBehaviour {

	/// <summary>
	/// Why a projectile died: away when its life ran out, Kill when killed from outside, enemy,
	/// wall and ground when a hit used up its pierce.
	/// </summary>
	public enum EventType {
		away,
		Kill,
		enemy,
		wall,
		ground
	}

	/// <summary>
	/// pierce is how many hits of its kind the projectile survives; Initialize refills the count.
	/// </summary>
	[Serializable]
	public class Through {
		public int pierce;

		private int remaining;

		public void Initialize () {
			remaining = pierce;
		}

		/// <summary>
		/// Spends one pass; false when none is left and the projectile should die.
		/// </summary>
		public bool Pass () {
			if (remaining <= 0) {
				return false;
			}
			remaining--;
			return true;
		}
	}

	public ProjectileShooter projectileShooter;
	public Transform shooter;
	public CharacterState state;
	public MovementsObject movementsObject;

	/// <summary>
	/// Seconds the projectile lives once shot; zero or less lives until killed.
	/// </summary>
	public float life = 1.0f;
	public bool inverse;
	public bool invulnerable;
	public Through throughEnemies;
	public Through throughWalls;

	public bool isDead;
	public int enemyHitCount;

	public event Action<Projectile, CharacterBehavior> OnCollideEnemy;

	private Timer lifeTimer = new Timer ();

	/// <summary>
	/// Progress through the life, from 0 when shot to 1 when it runs out.
	/// </summary>
	public float t {
		get {
			return lifeTimer.t;
		}
	}

	void Awake () {
		foreach (tk2dSpriteAnimator animator in GetComponentsInChildren<tk2dSpriteAnimator> (true)) {
			animator.AnimationEventTriggered += HandleAnimationEventTriggered;
		}
	}

	void OnEnable () {
		isDead = false;
		enemyHitCount = 0;
	}

	/// <summary>
	/// A projectile taken away without dying (the pool emptied at the end of a battle) is no longer
	/// tracked by its shooter.
	/// </summary>
	void OnDisable () {
		lifeTimer.Finish ();
		if (projectileShooter != null) {
			projectileShooter.projectileList.Remove (this);
		}
	}

	/// <summary>
	/// Starts the flight along angle (degrees, already mirrored for inverse). A movementsName other
	/// than empty replaces the movements before they start.
	/// </summary>
	public void Shoot (float angle, string movementsName) {
		isDead = false;
		enemyHitCount = 0;
		throughEnemies.Initialize ();
		throughWalls.Initialize ();

		lifeTimer.time = life;
		if (life > 0f) {
			lifeTimer.StartTimer ();
		}

		transform.eulerAngles = new Vector3 (0f, 0f, angle);
		if (movementsObject != null) {
			movementsObject.inverse = inverse;
			movementsObject.client = shooter;
			movementsObject.SetTarget (null);
			movementsObject.onceSetTargetPosition = false;
			if (movementsName != string.Empty) {
				movementsObject.SetMevementsData (movementsName);
			}
			movementsObject.SetAngle (angle);
			movementsObject.StartMovements ();
		}
	}

	void Update () {
		if (isDead || lifeTimer.isFinished) {
			return;
		}
		lifeTimer.UpdateTimer ();
		if (lifeTimer.isFinished) {
			Kill (EventType.away);
		}
	}

	/// <summary>
	/// Reported by BattleManager after the hit's damage. Every hit counts and is announced; the
	/// projectile dies unless it is invulnerable or can still pierce.
	/// </summary>
	public void CollideEnemy (CharacterBehavior enemy) {
		if (isDead) {
			return;
		}
		enemyHitCount++;

		if (OnCollideEnemy != null) {
			OnCollideEnemy (this, enemy);
		}
		if (projectileShooter != null) {
			projectileShooter.CollideEnemy (this, enemy);
		}

		if (!invulnerable && !throughEnemies.Pass ()) {
			Kill (EventType.enemy);
		}
	}

	/// <summary>
	/// The arena's walls and ground are the objects named Wall and Ground; both spend throughWalls.
	/// </summary>
	void OnTriggerEnter2D (Collider2D other) {
		if (isDead) {
			return;
		}

		if (other.gameObject.name == "Wall") {
			if (projectileShooter != null) {
				projectileShooter.CollideWall (this, other.gameObject);
			}
			if (!invulnerable && !throughWalls.Pass ()) {
				Kill (EventType.wall);
			}
		} else if (other.gameObject.name == "Ground") {
			if (projectileShooter != null) {
				projectileShooter.CollideGround (this, other.gameObject);
			}
			if (!invulnerable && !throughWalls.Pass ()) {
				Kill (EventType.ground);
			}
		}
	}

	void HandleAnimationEventTriggered (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip, int frame) {
		if (!isDead && projectileShooter != null) {
			projectileShooter.SpriteEvent (this);
		}
	}

	/// <summary>
	/// Dies once: the shooter hears of it while the projectile is still in place, then it goes back
	/// to the pool (or is deactivated when it did not come from one).
	/// </summary>
	public void Kill (EventType eventType) {
		if (isDead) {
			return;
		}
		isDead = true;

		if (projectileShooter != null) {
			projectileShooter.DeadProjectile (this, eventType);
		}

		SpawnObject spawnObject = GetComponent<SpawnObject> ();
		if (spawnObject != null) {
			spawnObject.Despawn ();
		} else {
			gameObject.SetActive (false);
		}
	}
}
