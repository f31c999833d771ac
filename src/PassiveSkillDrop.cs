/*
 * Rolls item bags, coins and globes at a position when the flagged character or motor events fire,
 * on a fixed delay when auto is set, or on revive. Start subscribes only the events whose flags
 * are set, and OnDestroy unsubscribes by the same flags, so the flags should stay unchanged while
 * the component lives. Most handlers roll a proc chance and may be gated by a hit counter,
 * projectile shooter, damage type, backstab or critical check before calling Drop. Drop applies
 * the find bonuses of the owner, the target and the attack state. With useDelay, dropDelay
 * throttles Drop itself.
 */
using UnityEngine;

public class PassiveSkillDrop : PassiveSkill {
    public BattleManager.DamageType damageType;
    public string stateName;
    public CharacterState state;
    public bool checkDamageType;

    public float procCoefficient;
    
    private Timer timer;

    public int absoluteItemDrop;
    public int absoluteCoinDrop;
    public int absoluteCoinValue;
    public int absoluteGlobeDrop;

    public float itemDropRate;
    public float coinDropRate;
    public float globeDropRate;

    public ProjectileShooter shooter;

    public bool onAttack;
    public bool onCritical;
    public bool onBackstab;
    public bool onFinishEnemy;
    public bool onDamage;
    public bool onGetGlobe;
    public bool onGetCoin;
    public bool onGetItem;
    public bool onJump;
    public bool onExtraJump;
    public bool onRevive;
    public bool auto;
    public bool useDelay;
    public Timer dropDelay;

    /// <summary>
    /// A hitCount above zero lets only every hitCount-th attack or damage event through. hitCounter
    /// holds the progress and is shared by both handlers.
    /// </summary>
    public int hitCounter;
    public int hitCount;

    public float rate;
    public float value;

    void Start() {
        state = BattleManager.instance.stateData.GetSkillData(stateName);

        if (onFinishEnemy)
            characterBehavior.OnFinishEnemy += HandleOnFinishEnemy;
        if (onAttack)
            characterBehavior.OnAttack += HandleOnAttack;
        if (onDamage)
            characterBehavior.OnDamage += HandleOnDamage;
        if (onGetGlobe)
            characterBehavior.OnGetGlobe += HandleOnGetGlobe;
        if (onGetCoin)
            characterBehavior.OnGetCoin += HandleOnGetCoin;
        if (onGetItem)
            characterBehavior.OnGetItem += HandleOnGetItem;
        if (onJump)
            characterBehavior.motor.OnJump += HandleOnJump;
        if (onExtraJump)
            characterBehavior.motor.OnExtraJump += HandleOnExtraJump;
        if (onRevive)
            characterBehavior.OnRevive += HandleOnRevive;

        OnInitialize += HandleOnInitialize;

        timer = new Timer();
        timer.time = 1.0f;

        // Finishing the delay first lets the first Drop pass the useDelay gate without waiting.
        dropDelay.Finish();
    }
    void OnDestroy() {
        if(onFinishEnemy)
            characterBehavior.OnFinishEnemy -= HandleOnFinishEnemy;
        if(onAttack)
            characterBehavior.OnAttack -= HandleOnAttack;
        if (onDamage)
            characterBehavior.OnDamage -= HandleOnDamage;
        if (onGetGlobe)
            characterBehavior.OnGetGlobe -= HandleOnGetGlobe;
        if (onGetCoin)
            characterBehavior.OnGetCoin -= HandleOnGetCoin;
        if (onGetItem)
            characterBehavior.OnGetItem -= HandleOnGetItem;
        if (onJump)
            characterBehavior.motor.OnJump -= HandleOnJump;
        if (onExtraJump)
            characterBehavior.motor.OnExtraJump -= HandleOnExtraJump;
        if (onRevive)
            characterBehavior.OnRevive -= HandleOnRevive;
    }

    void HandleOnInitialize() {

    }

    void Update() {
        // In auto mode dropDelay is the drop period regardless of useDelay. Otherwise it is only
        // advanced here, so that Drop can read whether the cooldown has run out.
        if(auto) {
            dropDelay.UpdateTimer();
            if(dropDelay.isFinished) {
                Drop(characterBehavior.transform.position, null);
                dropDelay.StartTimer();
            }
        }
        else {
            if(useDelay)
                dropDelay.UpdateTimer();
        }
    }

    /// <summary>
    /// attackInfo is null for events without an attack; then only the owner's find bonuses apply,
    /// and the target's and the attack state's are skipped.
    /// </summary>
    void Drop(Vector2 pos, BattleManager.AttackInfo attackInfo) {
        if (useDelay)
        {
            if (dropDelay.isFinished == false)
                return;
        }

        Vector2 position = pos;
        // Totals are refreshed before totalProcRateBonus and the find values are read.
        characterBehavior.state.SetTotalEffect();
        //아이템 드롭
        if (absoluteItemDrop > 0)
        {
            // In absolute mode itemDropRate is used as is, with no proc or item-find bonus, and
            // one success drops all absoluteItemDrop bags.
            if (Random.value <= itemDropRate)
            {
                for (int i = 0; i < absoluteItemDrop; i++)
                    BattleManager.instance.DropItemBag(position);
            }
        }
        else
        {
            float rate = itemDropRate;
            float bonus = rate * characterBehavior.state.totalProcRateBonus;
            rate += bonus;
            if (rate != 0)
            {
                float dropBonus = characterBehavior.state.totalItemFind;
                if (attackInfo != null)
                {
                    dropBonus += attackInfo.target.state.totalItemFind;
                    if (attackInfo.attackState != null)
                        dropBonus += attackInfo.attackState.totalItemFind;
                }
                // The find bonus scales the already boosted rate: itemDropRate 0.1 with proc bonus
                // 0.5 gives 0.15, and finds of 0.2 from the owner and 0.3 from the target then
                // give 0.15 + 0.15 × 0.5 = 0.225.
                rate += rate * dropBonus;

                if (Random.value <= rate)
                {
                    BattleManager.instance.DropItemBag(position);
                }
            }
        }

        //골드 드롭
        if (absoluteCoinDrop > 0)
        {
            // The absolute coin branch uses the raw coinDropRate with no proc or gold-find bonus.
            if (Random.value <= coinDropRate)
            {
                BattleManager.instance.DropCoin(position, absoluteCoinValue, absoluteCoinDrop);
            }
        }
        else
        {
            float rate = coinDropRate;
            float bonus = rate * characterBehavior.state.totalProcRateBonus;
            rate += bonus;
            // The scaled coin path rolls twice: first against the proc-boosted rate here, then
            // against that rate raised by gold find below.
            if (rate != 0 && Random.value <= rate)
            {
                float dropBonus = characterBehavior.state.totalGoldFind;
                int count = 1;
                if (attackInfo != null)
                {
                    dropBonus += attackInfo.target.state.totalGoldFind;
                    if (attackInfo.attackState != null)
                    {
                        dropBonus += attackInfo.attackState.totalGoldFind;

                        // The coin count is taken from the target only when an attack state
                        // exists: totalGold 55 gives 55 / 10 = 5.5, cast to 5, and a gold find of
                        // 0.4 adds (int)(5 × 0.4) = 2, for 7.
                        count = attackInfo.target.state.totalGold;
                        count = (int)(count / 10.0f);

                        count += (int)(count * dropBonus);
                    }
                }
                if (count <= 0)
                    count = 1;

                // The cast truncates, so any gold find below 2 yields 1, which is also the floor.
                int value = (int)(1.0f * dropBonus);
                if (value <= 0)
                    value = 1;
                rate += rate * dropBonus;

                if (Random.value <= rate)
                {
                    BattleManager.instance.DropCoin(position, count, value);
                }
            }
        }

        //구슬 드롭
        if (absoluteGlobeDrop > 0)
        {
            float rate = globeDropRate;
            float bonus = rate * characterBehavior.state.totalProcRateBonus;
            rate += bonus;
            if (rate != 0)
            {
                float dropBonus = characterBehavior.state.totalGlobeFind;
                if (attackInfo != null)
                {
                    dropBonus += attackInfo.target.state.totalGlobeFind;
                    if (attackInfo.attackState != null)
                        dropBonus += attackInfo.attackState.totalGlobeFind;
                }
                rate += rate * dropBonus;
            }
            // Unlike the other absolute branches, this one includes proc and globe-find bonuses,
            // and the roll runs even when the rate is zero.
            if (Random.value <= rate)
            {
                for (int i = 0; i < absoluteGlobeDrop; i++)
                    BattleManager.instance.DropGlobe(position);
            }
        }
        else
        {
            float rate = globeDropRate;
            float bonus = rate * characterBehavior.state.totalProcRateBonus;
            rate += bonus;
            if (rate != 0)
            {
                float dropBonus = characterBehavior.state.totalGlobeFind;
                if (attackInfo != null)
                {
                    dropBonus += attackInfo.target.state.totalGlobeFind;
                    if (attackInfo.attackState != null)
                        dropBonus += attackInfo.attackState.totalGlobeFind;
                }
                rate += rate * dropBonus;

                if (Random.value <= rate)
                {
                    BattleManager.instance.DropGlobe(position);
                }
            }
        }

        // The delay restarts whenever Drop gets past the gate, whether or not anything dropped.
        if (useDelay)
            dropDelay.StartTimer();
    }

	void HandleOnJump () {
        characterBehavior.state.SetTotalEffect();

        //확률 계산
        float rate = procCoefficient;
        if (state != null)
            rate += state.procCoefficient;
        float bonus = rate * characterBehavior.state.totalProcRateBonus;

        if (Random.value <= rate + bonus)
        {
            Drop(characterBehavior.transform.position, null);
        }
	}

    void HandleOnExtraJump() {
        characterBehavior.state.SetTotalEffect();

        //확률 계산
        float rate = procCoefficient;
        if (state != null)
            rate += state.procCoefficient;
        float bonus = rate * characterBehavior.state.totalProcRateBonus;

        if (Random.value <= rate + bonus)
        {
            Drop(characterBehavior.transform.position, null);
        }
    }

	void HandleOnDamage (BattleManager.AttackInfo attackInfo) {
        // With hitCount 3, the first two events only count up and return; the third resets the
        // counter to 0 and goes on to roll.
        if(hitCount > 0)
        {
            hitCounter++;
            if (hitCounter >= hitCount)
            {
                hitCounter = 0;
            }
            else
            {
                return;
            }
        }

        characterBehavior.state.SetTotalEffect();

        //확률 계산
        float rate = procCoefficient;
        if (state != null)
            rate += state.procCoefficient;
        float bonus = rate * characterBehavior.state.totalProcRateBonus;

        if (Random.value <= rate + bonus)
        {
            // The drop lands at attackInfo.target's drop point, but attackInfo is not passed on,
            // so that character's find bonuses are not used.
            Drop(attackInfo.target.dropPoint, null);
        }
	}

	void HandleOnGetGlobe () {
        characterBehavior.state.SetTotalEffect();

        //확률 계산
        float rate = procCoefficient;
        if (state != null)
            rate += state.procCoefficient;
        float bonus = rate * characterBehavior.state.totalProcRateBonus;

        if (Random.value <= rate + bonus)
        {
            Drop(characterBehavior.transform.position, null);
        }
    }

	void HandleOnGetCoin () {
        characterBehavior.state.SetTotalEffect();

        //확률 계산
        float rate = procCoefficient;
        if (state != null)
            rate += state.procCoefficient;
        float bonus = rate * characterBehavior.state.totalProcRateBonus;

        if (Random.value <= rate + bonus)
        {
            Drop(characterBehavior.transform.position, null);
        }
	}

	void HandleOnGetItem (int itemID) {
        characterBehavior.state.SetTotalEffect();

        //확률 계산
        float rate = procCoefficient;
        if (state != null)
            rate += state.procCoefficient;
        float bonus = rate * characterBehavior.state.totalProcRateBonus;

        if (Random.value <= rate + bonus)
        {
            Drop(characterBehavior.transform.position, null);
        }
	}

	void HandleOnAttack(BattleManager.AttackInfo attackInfo) {
        //투사체 제한
        if(shooter != null)
        {
            // With a shooter set, only hits from projectiles fired by that shooter count; attacks
            // without a projectile are ignored.
            if (attackInfo.projectile == null || attackInfo.projectile.projectileShooter != shooter)
                return;
        }

        //히트 카운터
        if (hitCount > 0)
        {
            hitCounter++;
            if (hitCounter >= hitCount)
            {
                hitCounter = 0;
            }
            else
            {
                return;
            }
        }

        characterBehavior.state.SetTotalEffect();

        //확률 계산
        float rate = procCoefficient;
        if (state != null)
            rate += state.procCoefficient;
        float bonus = rate * characterBehavior.state.totalProcRateBonus;

        if (Random.value <= rate + bonus)
        {
            if (checkDamageType && damageType != attackInfo.damageType)
                return;

            // onBackstab takes precedence over onCritical. With either set, a non-matching hit
            // returns after the roll with no drop.
            if (onBackstab) {
                if(attackInfo.isBackstab)
                    Drop(attackInfo.target.dropPoint, attackInfo);
                return;
            }

            if (onCritical)
            {
                if (attackInfo.isCritical)
                    Drop(attackInfo.target.dropPoint, attackInfo);
                return;
            }

            Drop(attackInfo.target.dropPoint, attackInfo);
		}
    }

	void HandleOnFinishEnemy(BattleManager.AttackInfo attackInfo) {
            characterBehavior.state.SetTotalEffect();

            //확률 계산
            float rate = procCoefficient;
            if (state != null)
                rate += state.procCoefficient;
            float bonus = rate * characterBehavior.state.totalProcRateBonus;

            if (Random.value <= rate + bonus)
            {
                // These are the same filters as in HandleOnAttack, but without the hit counter or
                // shooter restriction.
                if (checkDamageType && damageType != attackInfo.damageType)
                    return;

                if (onBackstab)
                {
                    if (attackInfo.isBackstab)
                        Drop(attackInfo.target.dropPoint, attackInfo);
                    return;
                }

                if (onCritical)
                {
                    if (attackInfo.isCritical)
                        Drop(attackInfo.target.dropPoint, attackInfo);
                    return;
                }

                Drop(attackInfo.target.dropPoint, attackInfo);
            }
		}

    void HandleOnRevive() {
        // Revive drops with no proc roll, though Drop's own rate rolls and its useDelay gate still
        // apply.
        Drop(characterBehavior.transform.position, null);
    }
}
