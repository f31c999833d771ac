/*
 * Copies configuration from template components onto each projectile that projectileShooter
 * spawns, so a spawned projectile that carries its own ProjectileShooter and helpers fires with
 * these settings. Each helper section runs only when the projectile has that component and the
 * matching template field is assigned; the shooter section needs only the projectile's own
 * shooter. The projectile's ProjectileShooter is also registered with setStateEffect, and Update
 * and OnDisable remove shooters again.
 */
using UnityEngine;

public class ProjectileShooterSetShooter : MonoBehaviour {
	public ProjectileShooter projectileShooter;

	public int count = 1;
	public bool setAngle = true;
	public float angle;

	public bool setMotorDirection = true;
	//add name
	public string movementsName = string.Empty;

	public bool autoShoot;
	public float autoShootDelay;

	public GameObject[] projectilePrefabs;
	public ProjectileShooter setShooter;
	public ProjectileShooterSetValue setValue;
	public ProjectileShooterSetSprite setSprite;
	public ProjectileShooterController setContoller;
	public ProjectileShooterUtility setUtility;
	public ProjectileShooterEventShoot setEvent;

	public PassiveSkillShooterStateEffect setStateEffect;
	void Start () {
		if (projectileShooter != null) {
			projectileShooter.OnShoot += HandleOnShoot;
			projectileShooter.OnSpawnProjectile += HandleOnSpawnProjectile;
		}
	}

	void HandleOnShoot () {
	}

	void HandleOnSpawnProjectile (Projectile obj) {
		ProjectileShooter shooter = obj.GetComponent<ProjectileShooter> ();
		if (shooter != null) {
			shooter.count = count;
			shooter.angle = angle;
			shooter.setAngle = setAngle;
			shooter.movementsName = movementsName;
			shooter.autoShoot = autoShoot;
			shooter.autoShootTimer.time = autoShootDelay;
			shooter.setMotorDirection = setMotorDirection;

			// setShooter supplies only the random position settings and noise; its other values
			// are not copied.
			if (setShooter != null) {
				shooter.randomPosition.Set (setShooter.randomPosition);
				shooter.eachRandomPosition.Set (setShooter.eachRandomPosition);
				shooter.noise = setShooter.noise;
			}

			// An empty array keeps the projectile's own prefabs instead of clearing them.
			if (projectilePrefabs.Length > 0) {
				shooter.projectilePrefabs = projectilePrefabs;
			}
		}

		ProjectileShooterSetSprite sprite = obj.GetComponent<ProjectileShooterSetSprite> ();
		if (sprite != null && setSprite != null) {
			sprite.setAngle = setSprite.setAngle;
			sprite.scale = setSprite.scale;
			sprite.angle = setSprite.angle;
			sprite.spriteData = setSprite.spriteData;
			sprite.collection = setSprite.collection;
			sprite.spriteAnimation = setSprite.spriteAnimation;
			sprite.onShootSetData = setSprite.onShootSetData;
		}

		ProjectileShooterSetValue values = obj.GetComponent<ProjectileShooterSetValue> ();
		if (values != null && setValue != null) {
			values.values = setValue.values;
			values.onShootSetData = setValue.onShootSetData;
			values.SetState (setValue.stateName);
		}

		ProjectileShooterController controller = obj.GetComponent<ProjectileShooterController> ();
		if (controller != null && setContoller != null) {
			controller.autoShoot = setContoller.autoShoot;
			controller.shootCount = setContoller.shootCount;
			controller.setPosition = setContoller.setPosition;
			controller.offset = setContoller.offset;
			controller.randomEachOffsetMin = setContoller.randomEachOffsetMin;
			controller.randomEachOffsetMax = setContoller.randomEachOffsetMax;
			controller.infinity = setContoller.infinity;
			controller.eachOffset = setContoller.eachOffset;
			// The template's absoluteTime, not its time, becomes the new delay.
			controller.shootDelay.time = setContoller.shootDelay.absoluteTime;
			controller.homingClosestEnemey = setContoller.homingClosestEnemey;
			controller.homingSpeed = setContoller.homingSpeed;
			// The controller is bound to the projectile's own SpawnObject and ProjectileShooter,
			// so a finished burst despawns the projectile itself.
			controller.spawnObject = controller.GetComponent<SpawnObject> ();
			controller.projectileShooter = shooter;

			// Sets shooting and autoShoot, so the controller's Update starts ticking shootDelay
			// and firing.
			if (controller.autoShoot) {
				controller.StartAutoShooting ();
			}
		}

		ProjectileShooterUtility utility = obj.GetComponent<ProjectileShooterUtility> ();
		if (utility != null && setUtility != null) {
			utility.shootLimit = setUtility.shootLimit;
			utility.limit = setUtility.limit;
			utility.Initialize ();
		}

		ProjectileShooterEventShoot matchEvent = obj.GetComponent<ProjectileShooterEventShoot> ();
		// deadShooter is always overwritten, and is set to null when there is no setEvent
		// template.
		if (matchEvent != null) {
			if (setEvent != null) {
				matchEvent.deadShooter = setEvent.deadShooter;
			} else {
				matchEvent.deadShooter = null;
			}
		}

		if (setStateEffect != null) {
			setStateEffect.AddShooter(shooter);
		}
	}

	void Update () {

		// Every frame, shooters whose GameObject is inactive are dropped; FindAll builds a
		// separate list first, so RemoveShooter does not alter the list being searched.
		if (setStateEffect != null) {
			var setOffList = setStateEffect.shooter.FindAll ((s) => {
				return !s.gameObject.activeSelf;
			});
			setOffList.ForEach ((ProjectileShooter r) => {
				setStateEffect.RemoveShooter (r);
			});
		}
	}

	/// <summary>
	/// Disabling this component drops every registered shooter.
	/// </summary>
	void OnDisable () {
		if (setStateEffect != null) {
			setStateEffect.AllRemoveShooter ();
		}
	}
}
