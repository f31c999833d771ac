/*
 * Plays feedback when projectileShooter shoots or loses a projectile, depending on which flags
 * were set when Start subscribed: an optional sound, a camera shake and a screen flash, plus
 * battle effects.
 */
using UnityEngine;

public class ProjectileShooterEffect : MonoBehaviour {

	public ProjectileShooter projectileShooter;

	public string shootSound;
	public float pitch = 1.0f;
	public float volume = 1.0f;

	public bool shake;
	public float shakeTime = 0.2f;
	public Vector3 shakeMinPower;
	public Vector3 shakeMaxPower;

	public bool flash;
	public float flashTime;
	public float blinkTime;
	public Color flashColor = Color.white;

	public BattleEffectType[] types;

	public bool onShoot = true;
	public bool onDeadProjectile;

	void Start () {
		// Flags are read once here; changing onShoot or onDeadProjectile later does not change the
		// subscriptions.
		if (onShoot) {
			projectileShooter.OnShoot += HandleOnShoot;
		}

		if (onDeadProjectile) {
			projectileShooter.OnDeadProjectile += HandleOnDeadProjectile;
		}
	}

	void HandleOnShoot () {
		StartEffect();
	}

	void HandleOnDeadProjectile (Projectile projectile, Projectile.EventType eventType) {
		StartEffect ();
	}

	void StartEffect () {
		if (shootSound != string.Empty) {
			GameManager.instance.PlaySound (shootSound, volume, pitch);
		}
		if (shake) {
			ScreenEffectManager.ShakeCamera (shakeTime, shakeMinPower, shakeMaxPower);
		}
		if (flash) {
			BattleManager.battleEffectFactory.StartFlash (flashTime, blinkTime, flashColor);
		}
		// Battle effects of the listed types are always spawned at this object's position,
		// whatever the sound, shake and flash flags say.
		BattleManager.battleEffectFactory.SetEffect (types, transform.position);
	}
}
