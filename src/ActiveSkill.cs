/*
 * Runs a skill that can be gated by a resource pool, a cooldown, a reuse delay and an inventory
 * item, and reports use, hold, release, cooldown and charge through events that companion
 * components subscribe to. Start looks up the main and charge state data by name, copies cooldown
 * and skill time from it, and hooks the initialization and cooldown-finish handlers. Each frame,
 * Update regenerates resource while no cooldown runs, advances auto-charge, and then ticks the
 * skill, cooldown and delay timers. Spending the resource down to zero starts the cooldown, and
 * the end of the cooldown refills the pool to its maximum.
 */
using UnityEngine;
using UnityEngine.Audio;
using System;
using System.Collections.Generic;

public class ActiveSkill : Skill
{
    /// <summary>
    /// Looked up in the battle state data at Start; the entry found supplies the cooldown and skill
    /// time, and if none is found the serialized values stay.
    /// </summary>
    public string mainStateName;
    CharacterState mainState;
    /// <summary>
    /// Start rebuilds chargeStates from these names in the same order, so chargeStates[i] belongs
    /// to charge level i, which StartCooldown reads through chargePower.
    /// </summary>
    public List<string> chargeStateNames;
    public List<CharacterState> chargeStates;
    /// <summary>
    /// The first accepted HoldSkill call sets hold, and UseSkill or ReleaseSkill clears it; release
    /// blocks repeated ReleaseSkill calls until the next UseSkill clears it.
    /// </summary>
    public bool hold;
    public bool release;

    [SerializeField]
    int _resource;
    /// <summary>
    /// Zero means the skill has no pool: the setter forces the resource to 0, and UseSkill starts
    /// the cooldown directly instead of spending.
    /// </summary>
    public int maxResource;
    public int useCost;
    public int holdCost;

    /// <summary>
    /// Amount added each time regenerationResourceTimer elapses; a timer time of 0 turns
    /// regeneration off.
    /// </summary>
    public int regenerationResourceValue = 1;
    public Timer regenerationResourceTimer;
    public Timer cooldown;
    /// <summary>
    /// When set, OnEnable puts the skill straight into cooldown.
    /// </summary>
    public bool startCooldown;
    public Timer delay;
    public UseItem useItem;
    /// <summary>
    /// Charge raises this from 0 up to maxChargePower, one level per chargeTime; a chargeTime of 0
    /// disables charging.
    /// </summary>
    public int chargePower;
    public int maxChargePower;
    public Timer chargeTime;
    public bool autoCharge;
    public bool isCharged;
    public bool timerGauge;

    /// <summary>
    /// Optional item cost: when useItem is set and itemID is not -1, the skill needs value copies
    /// of the item and removes them on use, and useCount or randomUnused can skip a removal.
    /// </summary>
    [Serializable]
    public class UseItem
    {
        public int itemID = -1;
        public int value;
        public int useCount;
        public int useCounter;
        public ItemInventoryData inventoryData;
        public bool useItem;
        /// <summary>
        /// Start sets unused when this ID is among the player's passive skills or equipment; Use
        /// then skips removal with probability randomUnused.
        /// </summary>
        public int randomUnusedItemID = -1;
        public float randomUnused;
        public bool unused;

        /// <summary>
        /// Refreshes inventoryData from the inventory on every call; a missing entry, a zero count,
        /// or a count below value makes the skill unavailable.
        /// </summary>
        public bool IsAvailable()
        {
            if (!useItem)
                return true;
            if (itemID == -1)
                return true;
            inventoryData = Singleton<ItemManager>.instance.itemInventory.GetInventoryData(itemID);
            if (inventoryData == null)
                return false;
            if (inventoryData.count <= 0)
                return false;
            if (inventoryData.count < value)
                return false;
            return true;
        }

        /// <summary>
        /// With useCount 2, the first two calls only count up and the third resets the counter and
        /// removes value items, so one use in three costs items.
        /// </summary>
        public void Use()
        {
            if (!useItem || itemID == -1)
                return;
            if (unused && UnityEngine.Random.value <= randomUnused)
                return;
            if (useCount > 0)
            {
                if (useCounter < useCount)
                {
                    ++useCounter;
                    return;
                }
                else
                    useCounter = 0;
            }

            Singleton<ItemManager>.instance.itemInventory.RemoveItem(itemID, value);
        }
    }

    public void UseItems()
    {
        useItem.Use();
    }

    public event Action<CharacterBehavior, Vector2> OnUseSkill;
    public event Action<CharacterBehavior, Vector2> OnStartHoldSkill;
    public event Action<CharacterBehavior, Vector2> OnHoldSkill;
    public event Action<CharacterBehavior, Vector2> OnReleaseSkill;
    public event Action OnStartCooldown;
    public event Action OnFinishCooldown;
    public event Action<bool> OnCharge;

    /// <summary>
    /// Lowering the value restarts regeneration when it is on, the result is clamped to
    /// 0..maxResource, and reaching 0 calls EmptyResource.
    /// </summary>
    public int resource { 
        get
        {
            return _resource;
        }
        set
        {
            if (maxResource == 0)
            {
                _resource = 0;
                return;
            }

            if (regenerationResourceTimer.time != 0)
            {
                if (value < _resource)
                    regenerationResourceTimer.StartTimer();

                // An over-max value finishes the regeneration timer; the clamp that is kept is the
                // one applied below.
                if (value > maxResource)
                {
                    _resource = maxResource;
                    regenerationResourceTimer.Finish();
                }
            }

            _resource = value;

            if (_resource <= 0)
            {
                _resource = 0;
                EmptyResource();
            }
            else if (_resource > maxResource)
                _resource = maxResource;
        }
    }

    /// <summary>
    /// Fill ratio for gauges, e.g. 3 of 5 gives 0.6; it is 0 when there is no pool.
    /// </summary>
    public float resourceValue
    {
        get
        {
            if (maxResource <= 0)
                return 0f;
            return ((float)resource / (float)maxResource);
        }
    }

    public bool isFullResource
    {
        get
        {
            return resource == maxResource;
        }
    }

    public bool isCoolDown
    {
        get
        {
            return !cooldown.isFinished;
        }
    }

    public bool useCharge
    {
        get
        {
            return chargeTime.time > 0;
        }
    }

    void OnEnable()
    {
        if (startCooldown)
            StartCooldown();
        if (autoCharge)
            ResetCharge();
    }

    /// <summary>
    /// Each elapsed chargeTime adds a level and restarts the timer until maxChargePower; with a
    /// maximum of 3, OnCharge reports false, false, then true. Nothing advances while the skill is
    /// charged or cooling down.
    /// </summary>
    void Charge()
    {
        if (isCharged || isCoolDown)
            return;

        chargeTime.UpdateTimer();

        if (chargeTime.isFinished)
        {
            ++chargePower;
            if (chargePower >= maxChargePower)
            {
                chargePower = maxChargePower;
                isCharged = true;
            }
            else
                chargeTime.StartTimer();

            if (OnCharge != null)
                OnCharge(isCharged);
        }
    }

    /// <summary>
    /// Clears the charge level and runs chargeTime from the start again.
    /// </summary>
    public void ResetCharge()
    {
        chargeTime.Finish();
        chargeTime.StartTimer();
        chargePower = 0;
        isCharged = false;
    }

    void Start()
    {
        mainState = Singleton<BattleManager>.instance.stateData.GetSkillData(mainStateName);

        if (mainState != null)
        {
            cooldown.time = mainState.cooldown;
            time.time = mainState.time;
        }

        // The list ends up with one entry per name, in order.
        chargeStates.Clear();
        chargeStateNames.ForEach(s => { chargeStates.Add(Singleton<BattleManager>.instance.stateData.GetSkillData(s)); });

        OnInitialize += HandleOnInitialize;
        cooldown.OnFinish += FinishCooldown;

        // Decided once at Start: item removal may be skipped at random only when
        // randomUnusedItemID is equipped or is a passive skill.
        if (useItem.randomUnusedItemID != -1)
        {
            if (Singleton<PlayerManager>.instance.equipment.passiveSkillList.Exists(p => p == useItem.randomUnusedItemID)
                || Singleton<PlayerManager>.instance.equipment.equipments.Exists(p => p == useItem.randomUnusedItemID))
                useItem.unused = true;
            else
                useItem.unused = false;
        }
        else
            useItem.unused = false;
    }

    /// <summary>
    /// Finishes every timer and refills the pool, so the skill is usable right after
    /// initialization.
    /// </summary>
    void HandleOnInitialize()
    {
        delay.Finish();
        cooldown.Finish();
        time.Finish();
        resource = maxResource;
    }

    void Update()
    {
        // Regeneration pauses during cooldown. When the pool is not full and the timer has
        // elapsed, it adds regenerationResourceValue and restarts the timer; otherwise it only
        // ticks the timer.
        if (regenerationResourceTimer.time != 0 && cooldown.isFinished)
        {
            if (!isFullResource && regenerationResourceTimer.isFinished)
            {
                regenerationResourceTimer.StartTimer();
                resource += regenerationResourceValue;
            }
            else
                regenerationResourceTimer.UpdateTimer();
        }

        if (autoCharge)
            Charge();

        UpdateTimer();
        cooldown.UpdateTimer();
        delay.UpdateTimer();
    }

    /// <summary>
    /// Runs from the cooldown timer's OnFinish: the pool refills completely and regeneration is
    /// reset to finished.
    /// </summary>
    void FinishCooldown()
    {
        resource = maxResource;
        regenerationResourceTimer.Finish();

        if (OnFinishCooldown != null)
            OnFinishCooldown();
    }

    /// <summary>
    /// While charging is on, the cooldown length comes from the charge state for the current level.
    /// </summary>
    public void StartCooldown()
    {
        if (useCharge)
            cooldown.time = chargeStates[chargePower].cooldown;

        cooldown.StartTimer();

        if (OnStartCooldown != null)
            OnStartCooldown();
    }

    /// <summary>
    /// Guard against restarting a cooldown that is already running when the pool reaches 0 again.
    /// </summary>
    void EmptyResource()
    {
        if (!cooldown.isFinished)
            return;
        StartCooldown();
    }

    /// <summary>
    /// Both this and Cooldown advance the running cooldown from outside, through the timer's
    /// forward methods.
    /// </summary>
    public void CooldownRate(float rate)
    {
        cooldown.ForwardTimerRate(rate, false);
    }

    public void Cooldown(float value)
    {
        cooldown.ForwardTimer(value);
    }

    /// <summary>
    /// Checks run in order: enabled, resource left unless there is no pool, cooldown done, delay
    /// done, item available. It then pays useCost (which can start the cooldown through the setter)
    /// or, with no pool, starts the cooldown at once, and then starts the skill and the reuse
    /// delay.
    /// </summary>
    public void UseSkill(Vector2 axis)
    {
        if (!isEnabled)
            return;

        if (resource <= 0 && maxResource != 0)
            return;

        if (!cooldown.isFinished)
            return;

        if (!delay.isFinished)
            return;

        if (!useItem.IsAvailable())
            return;

        if (maxResource == 0)
            StartCooldown();
        else
            resource -= useCost;

        StartSkill();
        delay.StartTimer();

        hold = false;
        release = false;
        if (OnUseSkill != null)
            OnUseSkill(characterBehavior, axis);
    }

    /// <summary>
    /// The first accepted call pays holdCost once and raises OnStartHoldSkill; later calls while
    /// hold stays set only raise OnHoldSkill. A holdCost of 0 lets holding go on with an empty
    /// pool.
    /// </summary>
    public void HoldSkill(Vector2 axis)
    {
        if (!isEnabled)
            return;

        if (resource <= 0 && maxResource != 0 && holdCost != 0)
            return;

        if (!cooldown.isFinished)
            return;

        if (!useItem.IsAvailable())
            return;

        if (hold)
        {
            if (OnHoldSkill != null)
                OnHoldSkill(characterBehavior, axis);
            return;
        }

        resource -= holdCost;
        hold = true;

        if (OnStartHoldSkill != null)
            OnStartHoldSkill(characterBehavior, axis);
    }

    /// <summary>
    /// Raises OnReleaseSkill once per use and does not check cooldown or resource.
    /// </summary>
    public void ReleaseSkill(Vector2 axis)
    {
        if (!isEnabled)
            return;

        if (release)
            return;

        hold = false;
        release = true;

        if (OnReleaseSkill != null)
            OnReleaseSkill(characterBehavior, axis);
    }
}
