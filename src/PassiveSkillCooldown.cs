/*
 * Shortens the owner's skill cooldowns when a passive triggers. Start loads the optional state by
 * name and hooks the enabled attack, globe and coin events; each of these rolls a proc chance and
 * calls CoolDown on success. With perSecond set, the initialize hook starts a timer and Update
 * applies a reduction on each expiry.
 */
using UnityEngine;

public class PassiveSkillCooldown : PassiveSkill {
    public BattleManager.DamageType damageType;
    public string stateName;
    public CharacterState state;
    public bool checkDamageType;
    public bool checkCritical;
    public bool onAttack;
    public bool onGetGlobe;
    public bool onGetCoin;
    public float procCoefficient;
    private Timer timer;
	public bool perSecond;
	public float rate;
	public float value;

    void Start() {
        state = BattleManager.instance.stateData.GetSkillData(stateName);

        if (onAttack)
            characterBehavior.OnAttack += HandleOnAttack;
        if (onGetGlobe)
            characterBehavior.OnGetGlobe += HandleOnGetGlobe;
        if (onGetCoin)
            characterBehavior.OnGetCoin += HandleOnGetCoin;
        OnInitialize += HandleOnInitialize;

        timer = new Timer();
        // Update restarts this timer after each expiry, so the perSecond reduction repeats at this
        // interval.
        timer.time = 1.0f;
    }

    void OnDestroy() {
        if(characterBehavior != null)
            characterBehavior.OnAttack -= HandleOnAttack;
        if (onGetGlobe)
            characterBehavior.OnGetGlobe -= HandleOnGetGlobe;
        if (onGetCoin)
            characterBehavior.OnGetCoin -= HandleOnGetCoin;
    }

	void HandleOnInitialize() {
		if (perSecond)
			timer.StartTimer ();

	}

	void Update() {
		if (perSecond)
		{
			timer.UpdateTimer();
			if (timer.isFinished)
			{
				characterBehavior.CooldownSkill(rate);
				timer.StartTimer();
			}
		}
	}

	/// <summary>
	/// Both branches can run in one call: a positive rate goes to CooldownSkillRate and a positive
	/// value goes to CooldownSkill. If both are zero, a successful proc does nothing.
	/// </summary>
	void CoolDown()
	{
		if (rate > 0) {
			characterBehavior.CooldownSkillRate (rate);
		}
		if (value > 0) {
			characterBehavior.CooldownSkill (value);
		}
	}

	void HandleOnGetGlobe() {
		//확률 계산
		float rate = procCoefficient;
		if (state != null)
			rate += state.procCoefficient;
		// The proc bonus scales the combined chance rather than adding to it: 0.2 own plus 0.1
		// from the state with a bonus of 0.5 gives 0.3 + 0.15 = 0.45, and a total of 1 or more
		// always succeeds.
		float bonus = rate * characterBehavior.state.totalProcRateBonus;

		if (Random.value <= rate + bonus)
		{
            CoolDown();
        }
    }
	void HandleOnGetCoin() {
		//확률 계산
		float rate = procCoefficient;
		if (state != null)
			rate += state.procCoefficient;
		float bonus = rate * characterBehavior.state.totalProcRateBonus;
		
		if (Random.value <= rate + bonus)
		{
            CoolDown();
        }
		
	}

	void HandleOnAttack(BattleManager.AttackInfo attackInfo) {
        characterBehavior.state.SetTotalEffect();

        //확률 계산
		float rate = procCoefficient;
		if (state != null)
			rate += state.procCoefficient;
		float bonus = rate * characterBehavior.state.totalProcRateBonus;

		// The roll comes before the damage-type and critical filters, so an attack that fails a
		// filter has still spent its roll.
		if (Random.value <= rate + bonus)
		{
			if(checkDamageType && damageType != attackInfo.damageType)
				return;
			
			if(checkCritical && attackInfo.isCritical == false)
				return;

            CoolDown();
        }
	}
}
