/*
 * Whenever a projectile of projectileShooter dies, moves otherShooter to that projectile's
 * position and fires it once.
 */
using UnityEngine;

public class ProjectileShooterDeadShoot : MonoBehaviour {

	public ProjectileShooter projectileShooter;
	public ProjectileShooter otherShooter;

	void Start () {
		projectileShooter.OnDeadProjectile += HandleOnDeadProjectile;
	}

	void HandleOnDeadProjectile (Projectile projectile, Projectile.EventType eventType) {
		otherShooter.transform.position = projectile.transform.position;
		otherShooter.Shoot (false);
	}
}
