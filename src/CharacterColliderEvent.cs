/*
 * Routes each contact with this character's colliders to a damage call on BattleManager, chosen by
 * the name of the other collider's shared physics material. Trigger callbacks first reject
 * contacts during the battle's end states, unmaterialed or same-tag colliders, a transparent
 * owner, and colliders already in the hit-delay list; a passing contact is then logged in that
 * list before the damage routines run. Update ticks every HitDelay entry and drops the finished
 * ones, so one collider can hit again only once its own timer runs out. Wall collisions are passed
 * to the character separately.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class CharacterColliderEvent : MonoBehaviour 
{
	public CharacterBehavior characterBehavior;
	public Timer weaponHitDelay;
	public Timer projectileHitDelay;
	/// <summary>
	/// One entry per collider that recently hit; the list is created in Awake, since Unity runs
	/// Awake before OnEnable, and OnEnable clears it so a re-enabled character starts with no
	/// pending delays.
	/// </summary>
	public List<HitDelay> hitDelay;

	private void OnEnable()
	{
		this.weaponHitDelay.StartTimer();
		this.projectileHitDelay.StartTimer();
		this.hitDelay.Clear();
	}

	private void Awake()
	{
		this.hitDelay = new List<HitDelay>();
	}

	private void Start()
	{
	}

    private void Update()
	{
		// RemoveAll both advances each entry's timer and drops it once finished; an entry left in
		// place keeps OnTriggerEnter2D and OnTriggerStay2D ignoring that collider.
		this.hitDelay.RemoveAll(h => h.UpdateTimer() == true);

		this.weaponHitDelay.UpdateTimer();
		this.projectileHitDelay.UpdateTimer();
	}

	private void HitTrample(Collider2D other, bool onEnter)
	{
		// shared material is null while starting and clear
		if (other.sharedMaterial.name != "Trample") return;

		Trample trample = other.GetComponent<Trample>();
		CharacterMotor characterMotor = trample.characterBehavior.motor;
		// The fall check below reads the trample owner's motor, not this character's: the stomp
		// counts only while that owner is not rising and not grounded.
		if (trample.isTrample == false) return;
		// if self motor is grounded return
		if (characterMotor.GetComponent<Rigidbody2D>().velocity.y > 0.0f || characterMotor.isGrounded || trample.isEnabled == false)
			return;

		if (trample.characterBehavior == this.characterBehavior)
			return;

		BattleManager.instance.ApplyTrampleDamage(trample.characterBehavior, this.characterBehavior, other.transform.position, trample);
	}

	private void HitHeadbutt(Collider2D other, bool onEnter)
	{
		// shared material is null while starting and clear
		if (other.sharedMaterial.name != "Head-butt") return;

		Headbutt trample = other.GetComponent<Headbutt>();
		CharacterMotor characterMotor = trample.characterBehavior.motor;
		// Mirror of the trample test: a headbutt lands only while its owner's vertical velocity is
		// zero or upward and it is airborne.
		if (trample.isHeadbutt == false) return;
		// if self motor is grounded return
		if (characterMotor.GetComponent<Rigidbody2D>().velocity.y < 0.0f || characterMotor.isGrounded || trample.isEnabled == false)
			return;

		if (trample.characterBehavior == this.characterBehavior)
			return;

		BattleManager.instance.ApplyHeadbuttDamage(trample.characterBehavior, this.characterBehavior, other.transform.position, trample);
	}

	private void HitWeapon(Collider2D other, bool onEnter)
	{
		// shared material is null while starting and clear
		if (other.sharedMaterial.name != "Weapons") return;

		BattleWeapon battleWeapon = other.GetComponent<BattleWeapon>();
		// No self check is needed here because OnTriggerEnter2D and OnTriggerStay2D already drop
		// colliders sharing this object's tag; the weapon is ignored while its owner is
		// transparent or its shadow is active.
		if (battleWeapon.characterBehavior.isTransparent) return;
		BattleSpawnShadow shadow = battleWeapon.characterBehavior.GetComponent<BattleSpawnShadow>();
		if (shadow != null && shadow.isActive) return;

		BattleManager.instance.ApplyWeaponDamage(battleWeapon.characterBehavior, this.characterBehavior, other.transform.position, battleWeapon);
	}

	private void HitProjectile(Collider2D other, bool onEnter)
	{
		// Slingshot
		if (other.sharedMaterial.name == "Projectile")
		{
			ColliderType projectile = other.GetComponent<ColliderType>();
			Projectile p = projectile.GetColliderComponent<Projectile>();
			if (p == null || p.shooter == null)
				return;

			CharacterBehavior shooter = p.shooter.GetComponent<CharacterBehavior>();
			BattleSpawnShadow shadow = shooter.GetComponent<BattleSpawnShadow>();
			if (shadow != null && shadow.isActive) return;

			if (p.isDead)
				return;

			// The same Projectile component serves both kinds of attack; the collider's layer
			// alone decides whether melee or projectile damage applies.
			if (other.gameObject.layer == LayerMask.NameToLayer("Melee"))
			{
				BattleManager.instance.ApplyMeleeDamage(shooter, this.characterBehavior, other.transform.position, p);
			}
			else
			{
				BattleManager.instance.ApplyProjectileDamage(shooter, this.characterBehavior, other.transform.position, p);
			}
		}
	}

	private void OnTriggerEnter2D(Collider2D other)
	{
		if (BattleManager.instance.isFinishedBattle || BattleManager.instance.isEnded || BattleManager.isFinishPhase) return;
		if (other.sharedMaterial == null) return;
		if (other.tag == this.tag) return;
		if (this.characterBehavior.isTransparent) return;
		if (this.hitDelay.Find(h => h.collider == other) != null) return;

		// The entry is added before the shadow check, so a collider that touches an active shadow
		// is still held off for the full delay. If BattleManager.hitDelay were 0.5, the collider
		// stays blocked until that timer reports finished and Update removes it.
		this.hitDelay.Add(new HitDelay(BattleManager.hitDelay, other));

		BattleSpawnShadow shadow = this.GetComponent<BattleSpawnShadow>();
		if (shadow != null && shadow.isActive) return;

		this.HitTrample(other, true);
		this.HitHeadbutt(other, true);
		this.HitWeapon(other, true);
		this.HitProjectile(other, true);
	}

	private void OnTriggerStay2D(Collider2D other)
	{
		if (BattleManager.instance.isFinishedBattle || BattleManager.instance.isEnded || BattleManager.isFinishPhase) return;
		if (other.sharedMaterial == null) return;
		if (other.tag == this.tag) return;
		if (this.characterBehavior.isTransparent) return;
		if (this.hitDelay.Find(h => h.collider == other) != null) return;

		this.hitDelay.Add(new HitDelay(BattleManager.hitDelay, other));

		BattleSpawnShadow shadow = this.GetComponent<BattleSpawnShadow>();
		if (shadow != null && shadow.isActive) return;

		// Only weapons and projectiles repeat while overlapping; trample and headbutt are checked
		// on entry alone.
		this.HitWeapon(other, true);
		this.HitProjectile(other, true);
	}

	private void OnCollisionEnter2D(Collision2D other)
	{

		if (this.characterBehavior.isTransparent) return;
		
		// Walls are matched by GameObject name, not by material or tag.
		if (other.gameObject.name == "Wall")
			this.characterBehavior.HitWall();
	}

	[Serializable]
	public class HitDelay
	{
		public Timer timer;
		public Collider2D collider;
		
		public HitDelay(float time, Collider2D collider)
		{
			this.timer = new Timer();
			this.timer.time = time;
			this.timer.StartTimer();
			this.collider = collider;
		}

		public bool UpdateTimer()
		{
			this.timer.UpdateTimer();
			// Returning the finished flag lets Update's RemoveAll tick and prune the list in one
			// pass.
			return this.timer.isFinished;
		}
	}
}
