/*
 * Configures the Explosion on each projectile that projectileShooter shoots, if the projectile's
 * state has explosion enabled: scale and alpha easing are copied from this component and the
 * radius is summed.
 */
using UnityEngine;

public class ProjectileShooterSetExplosion : MonoBehaviour {
	public ProjectileShooter projectileShooter;
	public tk2dSprite sprite;
	public float radius;
	public bool spriteScale;
	//new explosion
	public EaserEase scaleEaseType;
	public float startScale;
	public float endScale = 1.0f;

	public bool colorSprite;
	public EaserEase colorEaseType;
	public float startAlpha;
	public float endAlpha = 1.0f;
	// Use this for initialization
	void Start () {
		projectileShooter.OnShootProjectile += HandleOnShootProjectile;
	}
	
	void OnEnable () {
	}

	void HandleOnShootProjectile (Projectile projectile, ProjectileShooter.Data data) {
		Explosion explosion = projectile.GetComponent<Explosion> ();
		if (explosion == null) {
			return;
		}
		CharacterState state = projectile.state;

		if (state.explosion == false) {
			return;
		}
		explosion.spriteScale = spriteScale;

		explosion.startScale = startScale;
		explosion.endScale = endScale;
		explosion.scaleEaseType = scaleEaseType;


		explosion.colorSprite = colorSprite;
		explosion.startAlpha = startAlpha;
		explosion.endAlpha = endAlpha;
		explosion.colorEaseType = colorEaseType;

		// SetTotalEffect is called on the shooter character's state before its
		// totalExplosionRadius is read into the sum.
		CharacterBehavior c = projectile.shooter.gameObject.GetComponent<CharacterBehavior> ();
		c.state.SetTotalEffect ();
		//save each radius
		explosion.currentRadius = explosion.radius + radius + state.totalExplosionRadius + c.state.totalExplosionRadius;


	}
}
