/*
 * Applies a Values set and a CharacterState looked up by stateName to each projectile that
 * projectileShooter spawns. onShootSetData decides whether setValues is captured once per shot or
 * once per spawned projectile.
 */
using UnityEngine;

public class ProjectileShooterSetValue : MonoBehaviour {

	public ProjectileShooter projectileShooter;

	public Values values;

	public string stateName;
	public CharacterState state;

	private Values setValues;

	public bool setAttackType;

	public bool onShootSetData = true;

	/// <summary>
	/// Stores the name, then reloads state from BattleManager's state data; Start does the same
	/// lookup with the serialized stateName.
	/// </summary>
	public void SetState (string name) {
		stateName = name;
		SetState ();
	}

	void SetState () {
		state = BattleManager.instance.stateData.GetSkillData (stateName);
	}

	void Start () {
		if (projectileShooter != null) {
			projectileShooter.OnShoot += HandleOnShoot;
			projectileShooter.OnSpawnProjectile += HandleOnSpawnProjectile;
		}
		SetState ();
	}

	void HandleOnShoot () {
		if (onShootSetData == true) {
			// Values is a class, so this stores a reference to the same object, not a copy.
			setValues = values;
		}
	}

	void HandleOnSpawnProjectile (Projectile obj) {
		if (!onShootSetData) {
			setValues = values;
		}
		//set value
		obj.life = setValues.life;
		if (obj.movementsObject != null) {
			obj.movementsObject.speedScale = setValues.speedScale;
		}
		obj.invulnerable = setValues.invulnerable;
		obj.throughEnemies.pierce = setValues.throughEnemies.pierce;
		obj.throughWalls.pierce = setValues.throughWalls.pierce;
		obj.throughEnemies.Initialize ();
		obj.throughWalls.Initialize ();

		// With setAttackType, the firing character's weapon attack type is written into state
		// before state is assigned to the projectile.
		if (setAttackType) {
			CharacterBehavior c = projectileShooter.shooter.GetComponent<CharacterBehavior> ();
			if (c != null) {
				state.attackType = c.battleWeapon.attackType;
			}
		}

		//use data
		obj.state = state;
	}

	// Update is called once per frame
	void Update () {
	}

	[System.Serializable]
	public class Values {
		public float life = 1.0f;
		public float speedScale = 1.0f;
		public bool invulnerable;
		public Projectile.Through throughEnemies;
		public Projectile.Through throughWalls;
	}
}
