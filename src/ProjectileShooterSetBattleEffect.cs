/*
 * Subscribes at Start to its ProjectileShooter's spawn event and configures each spawned
 * projectile. Its BattleEffect gets these types and a delay, or is disabled when no types are set.
 * Its Smoke gets a duration, color easing and optional scale easing, then is started.
 */
using UnityEngine;

public class ProjectileShooterSetBattleEffect : MonoBehaviour {
	public ProjectileShooter projectileShooter;
	public BattleEffectType[] types;
	public float time;
	public bool setRandomTime = false;
	public float minTime;
	public float maxTime;

	public EaserEase colorEaseType;
	
	public bool scaling = false;
	public EaserEase scaleEaseType;
	public float fromScale;
	public float toScale;

	float GetTime() {
		if (setRandomTime) {
			return Random.Range(minTime, maxTime);
		}
		return time;
	}

	void Start () {
		projectileShooter.OnSpawnProjectile += HandleOnSpawnProjectile;
	}

	void HandleOnSpawnProjectile (Projectile obj) {
		if (obj == null)
			return;

		BattleEffect battleEffect = obj.GetComponent<BattleEffect>();
		if (battleEffect != null) {
			if (types == null || types.Length == 0) {
				battleEffect.isEnabled = false;
			} else {
				battleEffect.types = types;
				// GetTime is called separately here and for the smoke, so with setRandomTime the
				// two durations are drawn independently.
				battleEffect.delay.time = GetTime();
				battleEffect.isEnabled = true;
			}
		}

		Smoke smoke = obj.GetComponent<Smoke>();
		if (smoke != null) {
			smoke.timer.time = GetTime();
			smoke.colorEaseType = colorEaseType;

			if (scaling) {
				smoke.scaleEaseType = scaleEaseType;
				smoke.fromScale = fromScale;
				smoke.toScale = toScale;
			}

			smoke.StartSmoke();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
