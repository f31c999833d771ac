/*
 * Applies a named state effect with a proc chance when chosen events happen to the owning
 * character: attacks, kills, blocks, damage taken, pickups, potions, revives, jumps, a timer, a
 * warp, or conditions checked every frame. Start subscribes only the handlers whose flags are set.
 * Every trigger goes through DoSetState, which checks the trigger items, a required state and a
 * cooldown, then rolls the chance and applies the state to the owner or to enemies. Attack, damage
 * and kill handlers pass the other party as the target; all other triggers pass null.
 */
using UnityEngine;

using System;
using System.Collections.Generic;
using System.Linq;

public class PassiveSkillAttackStateEffect : PassiveSkill {
	/// <summary>
	/// Base chance, added to the state's own proc coefficient before the bonus is applied in
	/// DoSetState.
	/// </summary>
	public float procCoefficient;

	public string stateName;
	public CharacterState state;
	
	public bool conditionDamageType;
	public BattleManager.DamageType damageType;

	public bool onStart;

	public bool onTimerFinished;

	public bool onAttack;

	public bool onBlock;

	public bool onCritical;

	public bool onBackstab;

	public bool onFinishEnemy;

	public bool onDamage;

	public bool onGetGlobe;

	public bool onGetCoin;
	public bool onGetItem;

	/// <summary>
	/// -1 accepts any item picked up; any other value accepts only that item.
	/// </summary>
	public int itemID = -1;

	public bool onUsePosition;

	public bool onRevive;

	public bool onMoving;
	public bool onStopping;
	public bool onJump;
	public bool onExtraJump;
	public bool isJump;

	/// <summary>
	/// When set, every warp performed by that component triggers the effect.
	/// </summary>
	public ActiveSkillWarp onWarp;

	public bool ignoreMinion;

	/// <summary>
	/// Sends the effect to enemies instead of the owner.
	/// </summary>
	public bool enemyIsTarget;

	public bool meleeEffect;

	/// <summary>
	/// Applies the effect every frame; the attack, damage and kill handlers return early while this
	/// is set.
	/// </summary>
	public bool always;

	public bool ignoreMy;

	public int coinCounter;

	public string needState;

	public List<TriggerItem> triggerItems;

	[Serializable]
	public class TriggerItem
	{
		public bool inverseTriggerItem;
		public int triggerItemID = -1;

		public bool isActivated{ get{
				// An ID of -1 or lower keeps the entry always active, whether or not it is
				// inverted.
				if(triggerItemID <= -1) return true;
				bool isActivated = Singleton<ItemManager>.instance.itemInventory.Exists(triggerItemID);
				if(inverseTriggerItem)
				{
					return !isActivated;
				}
				return isActivated;
			}}
	}

	public bool isTriggerItemActivated{ get{
			// Every entry must be active, and an empty list passes.
			if(triggerItems.Count == 0) return true;
			foreach(TriggerItem triggerItem in triggerItems)
			{
				if(!triggerItem.isActivated) return false;
			}
			return true;
		}}

	public bool isNeedStateActivated{ get{
			// An empty needState means there is no requirement.
			if(needState == string.Empty) return true;
			return characterBehavior.IsContainsStateEffect(needState);
		}}

	/// <summary>
	/// Cooldown between applications; a time of zero turns it off.
	/// </summary>
	public Timer delay;

	void Start () {
		// Looked up once here, and DoSetState retries the lookup while the result is null.
		state = Singleton<BattleManager>.instance.stateData.GetSkillData(stateName);
		if(onAttack || onCritical)
			characterBehavior.OnAttack += HandleOnAttack;
		if(onFinishEnemy)
			characterBehavior.OnFinishEnemy += HandleOnFinishEnemy;
		if(onStart)
			OnInitialize -= HandleOnStart;
		// Removing before adding keeps a single subscription, so the handler runs once per initialize.
		if(onStart)
			OnInitialize += HandleOnStart;
		if(onTimerFinished)
			time.OnFinish += HandleTimeOnFinished;
		if(onBlock)
			characterBehavior.OnBlock += HandleOnBlock;
		if(onDamage)
			characterBehavior.OnDamage += HandleOnDamage;
		if(onGetGlobe)
			characterBehavior.OnGetGlobe += HandleOnGetGlobe;
		if(onGetCoin)
			characterBehavior.OnGetCoin += HandleOnGetCoin;
		if(onGetItem)
			characterBehavior.OnGetItem += HandleOnGetItem;
		if(onUsePosition)
			characterBehavior.OnUsePotion += HandleOnUsePotion;
		if(onRevive)
			characterBehavior.OnRevive += HandleOnRevive;
		if(onJump)
			characterBehavior.motor.OnJump += HandleOnJump;
		if(onExtraJump)
			characterBehavior.motor.OnExtraJump += HandleOnExtraJump;
		if(onWarp != null)
			onWarp.OnWarp += HandleOnWarp;
	}

	void OnDestroy ()
	{
		if(onAttack || onCritical)
			characterBehavior.OnAttack -= HandleOnAttack;
		if(onFinishEnemy)
			characterBehavior.OnFinishEnemy -= HandleOnFinishEnemy;
		if(onStart)
			characterBehavior.OnStart -= HandleOnStart;
		if(onTimerFinished)
			time.OnFinish -= HandleTimeOnFinished;
		if(onBlock)
			characterBehavior.OnBlock -= HandleOnBlock;
		if(onDamage)
			characterBehavior.OnDamage -= HandleOnDamage;
		if(onGetGlobe)
			characterBehavior.OnGetGlobe -= HandleOnGetGlobe;
		if(onGetCoin)
			characterBehavior.OnGetCoin -= HandleOnGetCoin;
		if(onGetItem)
			characterBehavior.OnGetItem -= HandleOnGetItem;
		if(onUsePosition)
			characterBehavior.OnUsePotion -= HandleOnUsePotion;
		if(onRevive)
			characterBehavior.OnRevive -= HandleOnRevive;
		if(onJump)
			characterBehavior.motor.OnJump -= HandleOnJump;
		if(onExtraJump)
			characterBehavior.motor.OnExtraJump -= HandleOnExtraJump;
		if(onWarp != null)
			onWarp.OnWarp -= HandleOnWarp;
	}

	void OnEnable ()
	{
		// Restarts the trigger timer each time the component is enabled.
		time.StartTimer();
	}

	void Update () {
		time.UpdateTimer();
		delay.UpdateTimer();
		// Moving, stopping and jumping conditions fire every frame they hold, limited only by the
		// delay and the chance roll.
		if(onMoving && characterBehavior.motor.isMoving)
		{
			DoSetState(null);
		}
		if(onStopping && !characterBehavior.motor.isMoving)
		{
			DoSetState(null);
		}
		if(isJump && characterBehavior.motor.isJump)
		{
			DoSetState(null);
		}

		if(always)
		{
			DoSetState(null);
		}
	}

	void DoSetState(CharacterBehavior target)
	{
		if(state == null) state = Singleton<BattleManager>.instance.stateData.GetSkillData(stateName);
		if(!isTriggerItemActivated) return;
		if(!isNeedStateActivated) return;

		// With a delay set, a call that passes restarts the timer, and calls made before it
		// finishes return.
		if(delay.time != 0)
		{
			if(!delay.isFinished) return;
			delay.StartTimer();
		}

		float procRate = procCoefficient;
		if(state != null)
		{
			procRate += state.procCoefficient;
		}
		// The bonus scales the base chance: procRate 0.2 with totalProcRateBonus 0.5 gives a
		// threshold of 0.2 + 0.1 = 0.3 against Random.value.
		float procRateRate = procRate * characterBehavior.state.totalProcRateBonus;
		if(enemyIsTarget)
		{
            if (UnityEngine.Random.value <= procRate + procRateRate)
			{
				// A given target receives the effect; without one, every active enemy does.
				if(target != null)
				{
					BattleManager.AddStateEffect(target, state, characterBehavior, meleeEffect);
				}else{
					List<CharacterBehavior> targets = BattleManager.activeEnemys;
					if(ignoreMinion)
					{
						// FindAll builds a new list without minions.
						targets = targets.FindAll(e => !e.state.minion);
					}
					if(ignoreMy)
					{
						// ignoreMy leaves the owner out of the enemy list before applying.
						targets.Where(w => w != characterBehavior).ToList().ForEach(e => {
							BattleManager.AddStateEffect(e, state, characterBehavior, meleeEffect);
						});
					}else{
						targets.ForEach(e => {
							BattleManager.AddStateEffect(e, state, characterBehavior, meleeEffect);
						});
					}
				}
			}
			// Enemy targeting never falls through to the owner, even when the roll fails.
			return;
		}

		if(UnityEngine.Random.value <= procRate + procRateRate)
		{
			BattleManager.AddStateEffect(characterBehavior, state, characterBehavior, meleeEffect);
		}
	}

	void HandleOnAttack (BattleManager.AttackInfo attackInfo)
	{
		if(always) return;
		if(attackInfo.IsDodge) return;
		if(conditionDamageType && damageType != attackInfo.damageType) return;
		// Backstab takes precedence over critical, and either one returns without reaching the
		// plain onAttack check; when neither is set, onAttack decides.
		if(onBackstab)
		{
			if(attackInfo.isBackstab) DoSetState(attackInfo.target);
			return;
		}else if(onCritical)
		{
			if(attackInfo.isCritical) DoSetState(attackInfo.target);
			return;
		}
		if(onAttack) DoSetState(attackInfo.target);
	}

	void HandleOnStart ()
	{
		DoSetState(null);
	}

	void HandleTimeOnFinished ()
	{
		DoSetState(null);
	}

	void HandleOnBlock ()
	{
		DoSetState(null);
	}

	void HandleOnGetGlobe ()
	{
		DoSetState(null);
	}

	void HandleOnGetCoin ()
	{
		coinCounter++;
		DoSetState(null);
	}

	void HandleOnGetItem (int itemID)
	{
		if(this.itemID != -1 && this.itemID != itemID) return;
		DoSetState(null);
	}

	void HandleOnUsePotion ()
	{
		DoSetState(null);
	}

	void HandleOnDamage (BattleManager.AttackInfo attackInfo)
	{
		if(always) return;
		// Here only a dodge with zero damage is skipped, whereas HandleOnAttack skips every dodge.
		if(attackInfo.damage == 0 && attackInfo.IsDodge) return;
		if(conditionDamageType && damageType != attackInfo.damageType) return;
		if(onBackstab)
		{
			if(attackInfo.isBackstab) DoSetState(attackInfo.source);
			return;
		}else if(onCritical)
		{
			if(attackInfo.isCritical) DoSetState(attackInfo.source);
			return;
		}
		// The attacker is the target here, so with enemyIsTarget the state goes back to the
		// source; without it, the owner receives the state.
		DoSetState(attackInfo.source);
	}

	void HandleOnFinishEnemy (BattleManager.AttackInfo attackInfo)
	{
		if(always) return;
		if(attackInfo.damage == 0 && attackInfo.IsDodge) return;
		if(conditionDamageType && damageType != attackInfo.damageType) return;
		if(onBackstab)
		{
			if(attackInfo.isBackstab) DoSetState(attackInfo.target);
			return;
		}else if(onCritical)
		{
			if(attackInfo.isCritical) DoSetState(attackInfo.target);
			return;
		}
		DoSetState(attackInfo.target);
	}

	void HandleOnRevive ()
	{
		DoSetState(null);
	}

	void HandleOnJump ()
	{
		DoSetState(null);
	}
	void HandleOnExtraJump ()
	{
		DoSetState(null);
	}

	void HandleOnWarp ()
	{
		DoSetState(null);
	}
}
