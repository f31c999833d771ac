/*
 * Central entry point for battle visuals. Most effects reuse one serialized ProjectileShooter: the
 * caller's position is copied with a fixed z, placed on the shooter's transform, and Shoot is
 * called. Block, item-get and death effects are instead spawned by name from SpawnManager. Attack
 * hits are routed by attack type to a weapon-specific shooter. The component also owns the rain
 * object and the screen flash, plus three SlowEffect instances that lower Time.timeScale for a
 * moment. Start initializes the slows and Update ticks them.
 */
using UnityEngine;

using UniRx;

public class BattleEffectFactory : MonoBehaviour {
	[Header ("Components")]
	public ProjectileShooter smokeEffect;
	public ProjectileShooter explosionSmokeEffect;
	public ProjectileShooter groundSmokeEffect;
	public ProjectileShooter characterGroundSomokeEffect;
	public ProjectileShooter swordSlashEffect;
	public ProjectileShooterSetSprite swordSlashSprite;

	public ProjectileShooter swordEffect;
	public ProjectileShooterSetSprite swordEffectSprite;
	public ProjectileShooter axeEffect;
	public ProjectileShooterSetSprite axeEffectSprite;
	public ProjectileShooter piercingEffect;
	public ProjectileShooterSetSprite piercingEffectSprite;
	public ProjectileShooter spearEffect;
	public ProjectileShooterSetSprite spearEffectSprite;
	public ProjectileShooter fistEffect;
	public ProjectileShooterSetSprite fistEffectSprite;
	public ProjectileShooter slayEffect;
	public ProjectileShooterSetSprite slayEffectSprite;

	public ProjectileShooter coinShineEffect;

	public ProjectileShooter warpEffect;
	public ProjectileShooter warpEffectStart;
	public ProjectileShooter warpEffectEnd;

	public ProjectileShooter deadExplosion;

	public GameObject rain;

	public BlinkObject flash;
	public tk2dSprite flashSprite;

	public SlowEffect hitSlow;
	public SlowEffect killSlow;
	public SlowEffect lastKillSlow;

	public void SetRain (bool value) {
		rain.SetActive (value);
	}

	public void SetSmokeEffect (Vector3 position) {
		smokeEffect.transform.position = position;
		smokeEffect.Shoot ();
	}

	public void SetExplosionSmokeEffect (Vector3 position) {
		explosionSmokeEffect.transform.position = position;
		explosionSmokeEffect.Shoot ();
	}

	public void SetGroundSmokeEffect (Vector3 position) {
		groundSmokeEffect.transform.position = position;
		groundSmokeEffect.Shoot ();
	}

	public void SetCharacterGroundSmokeEffect (Vector3 position) {
		characterGroundSomokeEffect.transform.position = position;
		characterGroundSomokeEffect.Shoot ();
	}

	/// <summary>
	/// Skills and Other attacks take their effect from the attack state; if that is also Skill or
	/// Other, only Melee damage falls back to the attacker's own attack type.
	/// </summary>
	public void SetAttackEffect (BattleManager.AttackInfo attackInfo) {
		//if skilldoesnot use state type effect
		if(attackInfo.attackType == BattleManager.AttackType.Other || attackInfo.attackType == BattleManager.AttackType.Skill){
			//is null state, use damage type effect if normal attack
			if(attackInfo.attackState.attackType == BattleManager.AttackType.Other || attackInfo.attackState.attackType == BattleManager.AttackType.Skill){
				if(attackInfo.damageType == BattleManager.DamageType.Melee){
					// The attacker's own state type can itself be Skill or Other, in which case
					// the switch below draws nothing.
					SetAttackEffect (attackInfo.source.state.attackType, attackInfo);
				}

			}
			//if no damage type (like poison, burn), use state type effect
			else{
				SetAttackEffect (attackInfo.attackState.attackType, attackInfo);
			}
		}
		//if not skill, use attack type effect
		else{
			SetAttackEffect (attackInfo.attackType, attackInfo);
		}
	}

	/// <summary>
	/// Other and Skill, and any value not listed, produce no effect.
	/// </summary>
	public void SetAttackEffect (BattleManager.AttackType attackType, BattleManager.AttackInfo attackInfo) {
		switch (attackType) {
			case BattleManager.AttackType.Other:
				break;
			case BattleManager.AttackType.Skill:
				break;
			case BattleManager.AttackType.Sword:
				SetSwordEffect (attackInfo);
				break;
			case BattleManager.AttackType.Axe:
				SetAxeEffect (attackInfo);
				break;
			case BattleManager.AttackType.Piercing:
				SetPiercingEffect (attackInfo);
				break;
			case BattleManager.AttackType.Spear:
				SetSpearEffect (attackInfo);
				break;
			case BattleManager.AttackType.Fist:
				SetFistEffect (attackInfo);
				break;
		}
	}

	public void SetSwordEffect (BattleManager.AttackInfo attackInfo) {
		Vector3 position = attackInfo.target.dropPoint;
		// z -7 sets draw depth so hit sparks sit at a fixed layer in front of the target, whatever
		// the target's own z.
		position.z = -7f;

		var spriteScript = swordEffectSprite;
		swordEffect.transform.position = position;
		// Toggling instead of setting means consecutive sword hits alternate their slash
		// direction.
		spriteScript.flipX = !swordEffectSprite.flipX;

		// Criticals draw at 1.5x. The scale must be reset to 1 on normal hits because the sprite
		// component is shared between calls.
		if (attackInfo.isCritical) {
			spriteScript.scale = new Vector3 (1.5f, 1.5f, 1.5f);
		}
		else{
			spriteScript.scale = new Vector3 (1f, 1f, 1f);
		}
		swordEffect.Shoot ();
	}

	public void SetAxeEffect (BattleManager.AttackInfo attackInfo) {
		Vector3 position = attackInfo.target.dropPoint;
		position.z = -7f;

		var spriteScript = axeEffectSprite;
		axeEffect.transform.position = position;
		spriteScript.flipX = false;

		if (attackInfo.isCritical) {
			spriteScript.scale = new Vector3 (1.5f, 1.5f, 1.5f);
		}
		else{
			spriteScript.scale = new Vector3 (1f, 1f, 1f);
		}
		axeEffect.Shoot ();
	}

	public void SetPiercingEffect (BattleManager.AttackInfo attackInfo) {
		Vector3 position = attackInfo.target.dropPoint;
		position.z = -7f;

		var spriteScript = piercingEffectSprite;
		piercingEffect.transform.position = position;
		// Piercing and spear mirror to match the attacker's facing; sword, axe and fist do not.
		if (attackInfo.source.motor.direction == Direction.Left) {
			spriteScript.flipX = true;
		} else {
			spriteScript.flipX = false;
		}

		if (attackInfo.isCritical) {
			// Piercing criticals grow only to 1.25x, not the 1.5x the other weapons use.
			spriteScript.scale = new Vector3 (1.25f, 1.25f, 1.25f);
		}
		else{
			spriteScript.scale = new Vector3 (1f, 1f, 1f);
		}
		piercingEffect.Shoot ();
	}

	public void SetSpearEffect (BattleManager.AttackInfo attackInfo) {
		Vector3 position = attackInfo.target.dropPoint;
		position.z = -7f;

		var spriteScript = spearEffectSprite;
		spearEffect.transform.position = position;
		if (attackInfo.source.motor.direction == Direction.Left) {
			spriteScript.flipX = true;
		} else {
			spriteScript.flipX = false;
		}

		if (attackInfo.isCritical) {
			spriteScript.scale = new Vector3 (1.5f, 1.5f, 1.5f);
		}
		else{
			spriteScript.scale = new Vector3 (1f, 1f, 1f);
		}
		spearEffect.Shoot ();
	}

	public void SetFistEffect (BattleManager.AttackInfo attackInfo) {
		Vector3 position = attackInfo.target.dropPoint;
		position.z = -7f;

		var spriteScript = fistEffectSprite;
		fistEffect.transform.position = position;
		spriteScript.flipX = false;

		if (attackInfo.isCritical) {
			spriteScript.scale = new Vector3 (1.5f, 1.5f, 1.5f);
		}
		else{
			spriteScript.scale = new Vector3 (1f, 1f, 1f);
		}
		fistEffect.Shoot ();
	}

	public void SetSlayEffect (CharacterBehavior target) {
		Vector3 position = target.dropPoint;
		position.z = -7f;

		var spriteScript = slayEffectSprite;
		slayEffect.transform.position = position;
		spriteScript.flipX = false;
		slayEffect.Shoot ();
	}

	public void SetSwordSlashEffect (Vector3 position) {
		position.z = -7f;
		swordSlashEffect.transform.position = position;
		swordSlashSprite.flipX = !swordSlashSprite.flipX;
		swordSlashEffect.Shoot ();
	}

	public void SetBlockEffect (Vector3 position) {
		// Spawn can return null, for example when the pool is empty; in that case no block effect
		// is shown.
		var spawnObject = Singleton<SpawnManager>.instance.Spawn ("BlockEffect", null, null);

		if (spawnObject == null) {
			return;
		}

		var effect = spawnObject.GetComponent<BattleEffectShield> ();
		effect.StartEffect (position);
	}

	public void SetItemGetEffect (Vector3 position, int itemID) {
		var spawnObject = Singleton<SpawnManager>.instance.Spawn ("ItemGetEffect", null, null);

		if (spawnObject == null) {
			return;
		}

		// The item's icon name becomes the sprite that the pooled popup floats up.
		var item = Singleton<ItemManager>.instance.GetItem (itemID);
		var secondSprite = Singleton<ItemManager>.instance.itemData.GetItemIconName (item);
		var effect = spawnObject.GetComponent<BattleEffectItemGet> ();
		effect.StartEffect (position, secondSprite);
	}

	public void SetEffect (BattleEffectType type, Vector3 position) {
		switch (type) {
			case BattleEffectType.Smoke:
				SetSmokeEffect (position);
				break;
			case BattleEffectType.ExplosionSmoke:
				SetExplosionSmokeEffect (position);
				break;
			case BattleEffectType.GroundSmoke:
				SetGroundSmokeEffect (position);
				break;
			case BattleEffectType.CharacterGroundSmoke:
				SetCharacterGroundSmokeEffect (position);
				break;
		}
	}

	public void SetDeadEffect (CharacterBehavior deadCharacter, int spriteID, Vector3 position, Vector3 vector, Vector3 scale, Direction direction) {
		var spawnObject = Singleton<SpawnManager>.instance.Spawn ("DeadEffect", null, null);
		
		var effect = spawnObject.GetComponent<DeadEffect> ();
		effect.Set (deadCharacter, spriteID, position, vector, scale, direction);
	}

	public void SetDeadExplosion (Vector3 position) {
		// The explosion is placed 0.2 nearer on z than the given point, keeping the caller's depth
		// instead of a fixed layer.
		position.z -= 0.2f;
		deadExplosion.transform.position = position;
		deadExplosion.Shoot ();
	}

	//multi type effect
	public void SetEffect (BattleEffectType[] types, Vector3 position) {
		// Each listed type fires at the same position; an empty array shows nothing.
		foreach (var type in types) {
			SetEffect (type, position);
		}
	}

	public void SetCoinShine (Vector3 position) {
		position.z = -8f;
		coinShineEffect.transform.position = position;
		coinShineEffect.Shoot ();
	}

	public void SetWarpEffect (Vector3 position) {
		position.z = -8f;
		warpEffect.transform.position = position;
		warpEffect.Shoot ();
	}

	public void SetWarpEffectStart (Vector3 position, Vector3 endPosition) {
		position.z = -8f;
		// Because z is set to -8 before the subtraction, the normalized vector can carry a z part,
		// but atan2 of y and x keeps the same angle. For example, an end point straight above
		// gives 90 degrees, so the start effect points toward the destination.
		var direction = endPosition - position;
		direction.Normalize ();
		float radian = Mathf.Atan2 (direction.y, direction.x);
		float degree = radian * Mathf.Rad2Deg;

		warpEffectStart.transform.position = position;
		warpEffectStart.transform.eulerAngles = new Vector3 (0f, 0f, degree);
		warpEffectStart.Shoot ();
	}

	public void SetWarpEffectEnd (Vector3 position) {
		position.z = -8f;
		warpEffectEnd.transform.position = position;
		warpEffectEnd.Shoot ();
	}

	//flash
	public void StartFlash () {
		flash.StartBlink ();
	}

	/// <summary>
	/// These values stay on the flash, so a later StartFlash() with no arguments reuses the last
	/// time, blink time and color.
	/// </summary>
	public void StartFlash (float time, float blinkTime, Color color) {
		flash.timer.time = time;
		flash.blinkTimer.time = blinkTime;
		flashSprite.color = color;
		flash.StartBlink ();
	}

	public void HitSlow () {
		hitSlow.Start ();
	}

	public void KillSlow () {
		killSlow.Start ();
	}

	public void LastKillSlow () {
		lastKillSlow.Start ();
	}

	/// <summary>
	/// Stops rain and any running flash when the factory is disabled.
	/// </summary>
	void OnDisable () {
		SetRain (false);
		flash.Finish ();
	}

	// Use this for initialization
	void Start () {
		hitSlow.Initialize ();
		killSlow.Initialize ();
		lastKillSlow.Initialize ();
	}
	
	// Update is called once per frame
	void Update () {
		hitSlow.Update ();
		killSlow.Update ();
		lastKillSlow.Update ();
	}

	[System.Serializable]
	public class SlowEffect {
		public bool isEnabled = true;
		public float slowTime = 0.25f;
		public float slowTimeScale = 0.1f;
		public BoolReactiveProperty isSlowing;
		public Timer timer;
		private bool isInitialized = false;

		void HandleOnFinish () {
			// Disabling the slow while it runs leaves timeScale lowered, because Stop is skipped
			// and Update no longer ticks the timer.
			if (!isEnabled) {
				return;
			}
			Stop ();
		}

		void Stop () {
			Time.timeScale = 1f;
			isSlowing.Value = false;
		}

		public void Initialize () {
			// The guard keeps repeat calls from subscribing HandleOnFinish more than once.
			if (isInitialized) {
				return;
			}

			isSlowing.Value = false;
			timer.Finish ();
			timer.OnFinish += HandleOnFinish;

			isInitialized = true;
		}

		public void Start () {
			// A second request while already slowing is ignored; it does not extend the slow.
			if (isSlowing.Value || !isEnabled) {
				return;
			}

			// The timer has to run on unscaled time; otherwise the lowered timeScale would stretch
			// the slow itself, for example ten times at 0.1.
			timer.isUnscaledTimer = true;
			Time.timeScale = slowTimeScale;
			isSlowing.Value = true;
			
			timer.StartTimer ();
		}

		public void Update () {
			if (!isSlowing.Value || !isEnabled) {
				return;
			}

			timer.UpdateTimer ();
		}
	}
}
