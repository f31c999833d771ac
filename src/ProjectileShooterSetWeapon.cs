/*
 * Hands characterBehavior to each projectile that projectileShooter spawns, both to the
 * projectile's own BattleWeapon and to the BattleWeapon on a WeaponSwing's weapon, and can start
 * the swing.
 */
using UnityEngine;

public class ProjectileShooterSetWeapon : MonoBehaviour {

	public ProjectileShooter projectileShooter;
	public CharacterBehavior characterBehavior;

	public bool swingWeapon = true;
	// Use this for initialization
	void Start () {
		projectileShooter.OnSpawnProjectile += HandleOnSpawnProjectile;
	}

	void HandleOnSpawnProjectile (Projectile obj) {
		if (obj == null) {
			return;
		}

		BattleWeapon bw = obj.gameObject.GetComponent<BattleWeapon> ();
		if (bw != null) {
			bw.characterBehavior = characterBehavior;
		}


		WeaponSwing swing = obj.gameObject.GetComponent<WeaponSwing> ();
		if (swing != null) {
			BattleWeapon weapon = swing.weapon.gameObject.GetComponent<BattleWeapon> ();
			if (weapon != null) {
				weapon.characterBehavior = characterBehavior;
			}
			// The swing starts only after the weapon has been linked to the character.
			if (swingWeapon) {
				swing.Swing (true);
			}
		}
	}

	void Update () {
	}
}
