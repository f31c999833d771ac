using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// A character in battle: the player, an enemy, a companion or a skill's stand-in. Holds the
/// character's state and state effects, takes the damage that BattleManager works out by the
/// CharacterState rules, dies and revives, runs its skills, feeds its stats to the motor each
/// frame, and raises the events that skills, behaviours and effects listen to.
/// </summary>
public class CharacterBehavior : MonoBehaviour
{
	public CharacterState state;
	public CharacterMotor motor;
	public BattleCharacterSprite characterSprite;
	public BattleWeapon battleWeapon;

	/// <summary>
	/// The equipped weapon's stats, added to the character's own on a weapon hit.
	/// </summary>
	public CharacterState weapon;

	/// <summary>
	/// The enemy AI; none for the player.
	/// </summary>
	public BattleBehaviour battleBehaviour;

	/// <summary>
	/// The skills used by index (the player's skill slots in order; null for an empty slot).
	/// </summary>
	public List<ActiveSkill> activeSkills = new List<ActiveSkill>();
	public List<StateEffect> effects = new List<StateEffect>();

	/// <summary>
	/// Scales the jump force set by SetJumpForce; behaviours change it per event.
	/// </summary>
	public float jumpPowerRate = 1f;

	public bool isInvincible;
	public bool isWarp;

	public bool isDead { get; private set; }

	/// <summary>
	/// Set by skills; a stun the character does not resist also holds it in place.
	/// </summary>
	public bool isDoNotMovement
	{
		get
		{
			return _isDoNotMovement || isStunned;
		}
		set
		{
			_isDoNotMovement = value;
		}
	}

	public bool isDoNotJump
	{
		get
		{
			return _isDoNotJump || isStunned;
		}
		set
		{
			_isDoNotJump = value;
		}
	}

	/// <summary>
	/// Raised with OnInitialize, after the skills are initialized.
	/// </summary>
	public event Action OnStart;

	/// <summary>
	/// Raised once the character is back in a battle (enabled, or respawned from the pool), in the
	/// first LateUpdate so that every skill has started and subscribed.
	/// </summary>
	public event Action OnInitialize;

	public event Action<BattleManager.AttackInfo> OnAttack;
	public event Action<BattleManager.AttackInfo> OnDamage;
	public event Action<BattleManager.AttackInfo> OnFinishEnemy;
	public event Action OnBlock;
	public event Action OnDead;
	public event Action OnRevive;
	public event Action OnGetCoin;
	public event Action OnGetGlobe;
	public event Action<int> OnGetItem;
	public event Action OnUsePotion;
	public event Action<CharacterState> OnAddState;
	public event Action<CharacterState> OnRemoveState;
	public event Action OnHitWall;

	private bool _isDoNotMovement;
	private bool _isDoNotJump;
	private bool isInitializing;
	private BattleSpawnShadow spawnShadow;
	private List<StateEffect> damageOverTimes = new List<StateEffect>();

	public bool isPlayer
	{
		get
		{
			return BattleManager.IsPlayer(this);
		}
	}

	/// <summary>
	/// True while the spawn shadow is on, when the character can neither hit nor be hit.
	/// </summary>
	public bool isSpawning
	{
		get
		{
			return spawnShadow != null && spawnShadow.isActive;
		}
	}

	public bool isFear
	{
		get
		{
			return effects.Exists(e => e.state.fear);
		}
	}

	public bool isStun
	{
		get
		{
			return effects.Exists(e => e.state.stun);
		}
	}

	/// <summary>
	/// Stunned and not immune, which takes a total stun resist of 1 or more.
	/// </summary>
	private bool isStunned
	{
		get
		{
			return isStun && state.totalStunResist < 1f;
		}
	}

	/// <summary>
	/// A transparent character (by its own state or an effect) is neither hit nor hits with its
	/// weapon.
	/// </summary>
	public bool isTransparent
	{
		get
		{
			return state.transparent || effects.Exists(e => e.state.transparent);
		}
	}

	/// <summary>
	/// Names of the state effects on the character, one entry per stack.
	/// </summary>
	public List<string> effectsNames
	{
		get
		{
			return effects.ConvertAll(e => e.name);
		}
	}

	/// <summary>
	/// Where drops, damage numbers and hit effects appear: the sprite's "DropPoint" attach point,
	/// or the character's position without one.
	/// </summary>
	public Vector3 dropPoint
	{
		get
		{
			if (characterSprite != null && characterSprite.attachPoint != null)
			{
				Transform point = characterSprite.attachPoint.GetAttachPoint("DropPoint");
				if (point != null)
				{
					return point.position;
				}
			}
			return transform.position;
		}
	}

	/// <summary>
	/// The half of the field the character stands in.
	/// </summary>
	public Direction side
	{
		get
		{
			return transform.position.x < BattleManager.fieldCenter.x ? Direction.Left : Direction.Right;
		}
	}

	/// <summary>
	/// The character's skills: those in activeSkills and every skill on the objects under it.
	/// </summary>
	private List<Skill> skills
	{
		get
		{
			List<Skill> list = new List<Skill>(GetComponentsInChildren<Skill>(true));
			foreach (ActiveSkill activeSkill in activeSkills)
			{
				if (activeSkill != null && !list.Contains(activeSkill))
				{
					list.Add(activeSkill);
				}
			}
			return list;
		}
	}

	public float movementSpeedRate
	{
		get
		{
			return motor.movementSpeedRate;
		}
		set
		{
			motor.movementSpeedRate = value;
		}
	}

	void Awake()
	{
		spawnShadow = GetComponent<BattleSpawnShadow>();
	}

	/// <summary>
	/// The skills get their owner at once, before their own Start runs; their OnInitialize waits for
	/// the first LateUpdate.
	/// </summary>
	void OnEnable()
	{
		isDead = false;
		isWarp = false;
		isInvincible = false;
		isDoNotMovement = false;
		isDoNotJump = false;
		isInitializing = true;

		skills.ForEach(s => s.characterBehavior = this);
	}

	/// <summary>
	/// State effects end with the battle or the life in the pool, so a character that comes back
	/// starts clean. An enemy going back to the pool leaves the enemies' parent, whose child count
	/// is the battle's count of enemies left.
	/// </summary>
	void OnDisable()
	{
		foreach (StateEffect effect in effects.ToArray())
		{
			effect.Remove();
		}
		damageOverTimes.Clear();

		BattleManager battleManager = BattleManager.instance;
		if (battleManager != null && battleManager.enemysParent != null && transform.parent == battleManager.enemysParent)
		{
			transform.SetParent(Singleton<SpawnManager>.instance.transform, false);
		}
	}

	void Update()
	{
		if (isDead)
		{
			return;
		}

		// Effects may remove themselves, so a copy of the list is walked.
		foreach (StateEffect effect in effects.ToArray())
		{
			effect.Update();
		}
		ApplyDamageOverTime();

		if (isDead)
		{
			return;
		}

		state.SetTotalEffect();
		UpdateMovementPower();
		UpdateMotor();
	}

	void LateUpdate()
	{
		if (isInitializing)
		{
			isInitializing = false;
			Initialize();
		}
	}

	private void Initialize()
	{
		if (state.effect == null)
		{
			state.ResetEffect();
		}
		state.movementPower = 0f;
		SetJumpForce();

		skills.ForEach(s => s.Initialize(this));

		if (OnInitialize != null)
		{
			OnInitialize();
		}
		if (OnStart != null)
		{
			OnStart();
		}
	}

	/// <summary>
	/// Movement power builds by the movement power rate each second while the character moves, up
	/// to 1, and is spent when it stops.
	/// </summary>
	private void UpdateMovementPower()
	{
		if (motor.isMoving)
		{
			state.movementPower = Mathf.Min(1f, state.movementPower + state.totalMovementPowerRate * Time.deltaTime);
		}
		else
		{
			state.movementPower = 0f;
		}
	}

	/// <summary>
	/// Speed is the movement speed raised by the speed bonus and the movement power bonus, then
	/// cut by the slow that the slow resist leaves, e.g. speed 4, bonus 0.25 and slow 0.5 with
	/// resist 0.5 give 4 * 1.25 * 0.75 = 3.75.
	/// </summary>
	private void UpdateMotor()
	{
		float slow = Mathf.Clamp01(state.totalSlow * (1f - Mathf.Clamp01(state.totalSlowResist)));
		float bonus = 1f + state.totalMovementSpeedBonus + state.movementPower * state.totalMovementPowerSpeedBonue;

		motor.movementSpeed = state.totalMovementSpeed * bonus * (1f - slow);
		motor.extraJump = state.totalExtraJump;
		motor.glidePower = state.totalGlide;
		motor.fly = state.isFlying;
		SetJumpForce();
	}

	public void SetJumpForce()
	{
		motor.jumpForce = state.totalJumpPower * (1f + state.totalJumpPowerBonus) * jumpPowerRate;
	}

	public void Jump()
	{
		if (isDead)
		{
			return;
		}

		motor.Jump();
	}

	public void UseSkill(int index, Vector2 axis)
	{
		if (isDead || index < 0 || index >= activeSkills.Count || activeSkills[index] == null)
		{
			return;
		}

		activeSkills[index].UseSkill(axis);
	}

	/// <summary>
	/// Uses every skill with this object name or main state name; an empty name uses them all.
	/// </summary>
	public void UseSkill(string skillName, Vector2 axis)
	{
		if (isDead)
		{
			return;
		}

		foreach (ActiveSkill skill in activeSkills)
		{
			if (skill != null && (skillName == string.Empty || skill.name == skillName || skill.mainStateName == skillName))
			{
				skill.UseSkill(axis);
			}
		}
	}

	public void HoldSkill(int index, Vector2 axis)
	{
		if (isDead || index < 0 || index >= activeSkills.Count || activeSkills[index] == null)
		{
			return;
		}

		activeSkills[index].HoldSkill(axis);
	}

	public void ReleaseSkill(int index, Vector2 axis)
	{
		if (isDead || index < 0 || index >= activeSkills.Count || activeSkills[index] == null)
		{
			return;
		}

		activeSkills[index].ReleaseSkill(axis);
	}

	public void CooldownSkill(float value)
	{
		activeSkills.FindAll(s => s != null).ForEach(s => s.Cooldown(value));
	}

	/// <summary>
	/// rate is a share of each skill's cooldown, e.g. 0.1 takes a tenth off.
	/// </summary>
	public void CooldownSkillRate(float rate)
	{
		activeSkills.FindAll(s => s != null).ForEach(s => s.CooldownRate(rate));
	}

	/// <summary>
	/// True when this much damage would leave no health; a dead or invincible character is never
	/// finished by it.
	/// </summary>
	public bool IsDeadDamage(int damage)
	{
		return !isDead && !isInvincible && state.health - damage <= 0;
	}

	/// <summary>
	/// Takes the hit worked out by BattleManager: health goes down by its damage unless the
	/// character is invincible, OnDamage is raised either way, and no health left is death.
	/// </summary>
	public void ApplyDamage(BattleManager.AttackInfo attackInfo)
	{
		if (isDead)
		{
			return;
		}

		if (!isInvincible)
		{
			state.health -= attackInfo.damage;
		}

		if (attackInfo.damage > 0)
		{
			if (characterSprite != null)
			{
				characterSprite.DamageBlink();
			}

			// The player being hit slows the game for a moment; ticks of damage over time do not.
			if (isPlayer && attackInfo.damageType != BattleManager.DamageType.DamageOverTime)
			{
				BattleManager.battleEffectFactory.HitSlow();
			}
		}

		if (OnDamage != null)
		{
			OnDamage(attackInfo);
		}

		if (state.health <= 0)
		{
			Dead();
		}
	}

	/// <summary>
	/// Queues one tick of a damage-over-time effect; the effect's delay timer paces it, so the
	/// first call ticks at once and later ones every state.delay seconds. Ticks are dealt in Update
	/// after all effects have run, with the stacks of one state from one source as one attack.
	/// </summary>
	public void AddDamageOverTime(StateEffect effect)
	{
		effect.delay.UpdateTimer();
		if (!effect.delay.isFinished)
		{
			return;
		}

		effect.delay.StartTimer();
		damageOverTimes.Add(effect);
	}

	private void ApplyDamageOverTime()
	{
		if (damageOverTimes.Count == 0)
		{
			return;
		}

		var ticks = damageOverTimes.GroupBy(e => new { e.source, e.state }).ToList();
		damageOverTimes.Clear();

		foreach (var tick in ticks)
		{
			if (isDead)
			{
				return;
			}

			// An effect without a living source is credited to the character itself.
			CharacterBehavior source = tick.Key.source != null ? tick.Key.source : this;
			BattleManager.instance.ApplyDamageOverTime(source, this, dropPoint, tick.Key.state, tick.Count());
		}
	}

	public void Kill()
	{
		if (isDead)
		{
			return;
		}

		state.health = 0;
		Dead();
	}

	/// <summary>
	/// An enemy's death is reported to the battle (drops, effects, count) and the enemy goes back
	/// to its pool; the player's is handled by BattleManager through OnDead.
	/// </summary>
	private void Dead()
	{
		isDead = true;
		state.health = 0;

		if (characterSprite != null)
		{
			characterSprite.StopBlink();
		}

		if (OnDead != null)
		{
			OnDead();
		}

		if (BattleManager.instance.enemys.Contains(this))
		{
			BattleManager.instance.EnemyDead(this);

			SpawnObject spawnObject = GetComponent<SpawnObject>();
			if (spawnObject != null)
			{
				spawnObject.Despawn();
			}
			else
			{
				Destroy(gameObject);
			}
		}
	}

	/// <summary>
	/// Brings the character back; BattleManager has already restored its health.
	/// </summary>
	public void Revive()
	{
		isDead = false;

		if (OnRevive != null)
		{
			OnRevive();
		}
	}

	public void Attack(BattleManager.AttackInfo attackInfo)
	{
		if (OnAttack != null)
		{
			OnAttack(attackInfo);
		}
	}

	public void FinishEnemy(BattleManager.AttackInfo attackInfo)
	{
		if (OnFinishEnemy != null)
		{
			OnFinishEnemy(attackInfo);
		}
	}

	public void Block()
	{
		BattleManager.battleEffectFactory.SetBlockEffect(dropPoint);

		if (OnBlock != null)
		{
			OnBlock();
		}
	}

	public void Dodge()
	{
		if (characterSprite != null)
		{
			characterSprite.DodgeEffect();
		}
	}

	public void AddState(CharacterState state)
	{
		if (OnAddState != null)
		{
			OnAddState(state);
		}
	}

	public void RemoveState(CharacterState state)
	{
		if (OnRemoveState != null)
		{
			OnRemoveState(state);
		}
	}

	public bool IsContainsStateEffect(string stateName)
	{
		return effects.Exists(e => e.name == stateName);
	}

	public void GetCoin()
	{
		if (OnGetCoin != null)
		{
			OnGetCoin();
		}
	}

	public void GetGlobe()
	{
		if (OnGetGlobe != null)
		{
			OnGetGlobe();
		}
	}

	public void GetItem(int itemID)
	{
		if (OnGetItem != null)
		{
			OnGetItem(itemID);
		}
	}

	public void UsePotion()
	{
		if (OnUsePotion != null)
		{
			OnUsePotion();
		}
	}

	public void HitWall()
	{
		if (OnHitWall != null)
		{
			OnHitWall();
		}
	}
}
