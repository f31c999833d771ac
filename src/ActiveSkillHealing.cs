/*
 * Heals the skill's user one or more times after the skill is used, and can space the heals with a
 * timer and shrink them by the damage taken. A use consumes items, resets the counter and the
 * loss, then heals at once if the delay is zero or starts the timer otherwise. Update heals each
 * time the timer finishes and restarts it until count heals are done. When damageLoss is set at
 * Start, each damage event raises loss, which is passed to every BattleManager.Healing call.
 */
using UnityEngine;

public class ActiveSkillHealing : MonoBehaviour
{
    public int							count = 1;

    public ActiveSkill					activeSkill;
    
    public string						stateName;

    public CharacterState				state;

    public Timer						delay;
    
    public int							counter;

    public bool							damageLoss;

    /// <summary>
    /// Grows by damagePerLoss on each damage event and is capped at maxLoss; with damagePerLoss 0.3
    /// it goes 0.3, 0.6, then 0.75 under the default cap. A new use resets it to 0.
    /// </summary>
    public float						loss;

    public float						damagePerLoss;

    public float						maxLoss = 0.75f;

    public bool							potion;

    public bool							isHealing;



    void Start ()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
        activeSkill.OnHoldSkill += HandleOnHoldSkill;
        activeSkill.OnStartHoldSkill += HandleOnStartHoldSkill;
        activeSkill.OnReleaseSkill += HandleOnReleaseSkill;

        if (damageLoss)
            activeSkill.characterBehavior.OnDamage += HandleOnDamage;

        // Looked up once by stateName and reused for every heal.
        state = BattleManager.instance.stateData.GetSkillData(stateName);
    }

    void HandleOnDamage (BattleManager.AttackInfo info)
    {
        loss += damagePerLoss;

        if (loss > maxLoss)
            loss = maxLoss;
    }

    void Update ()
    {
        if (!isHealing)
            return;
        
        delay.UpdateTimer();
        
        if (delay.isFinished)
        {
            delay.StartTimer();

            Heal(activeSkill.characterBehavior);
        }
    }



    void HandleOnStartHoldSkill(CharacterBehavior obj, Vector2 axis)
    {
    }

    void HandleOnHoldSkill(CharacterBehavior obj, Vector2 axis)
    {
    }

    void HandleOnReleaseSkill(CharacterBehavior obj, Vector2 axis)
    {
    }

    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        StartHealing();
    }

    void StartHealing()
    {
        activeSkill.UseItems();

        isHealing = true;

        counter = 0;

        loss = 0;

        // A zero delay heals right away without starting the timer.
        if (delay.time == 0)
            Heal(activeSkill.characterBehavior);
        else
            delay.StartTimer();
    }

    void EndHealing()
    {
        isHealing = false;
    }

    void Heal(CharacterBehavior obj)
    {
        if (!isHealing)
            return;
        
        // The type is Item when the skill's useItem flag is set, otherwise Artifact.
        BattleManager.HealingType type = BattleManager.HealingType.Artifact;
        if (activeSkill.useItem.useItem)
            type = BattleManager.HealingType.Item;
        BattleManager.Healing(obj, state, loss, type);

        if (potion)
            obj.UsePotion();

        // Healing ends once counter reaches count, so with count 3 the third heal turns isHealing
        // off.
        counter ++;
        if (counter >= count)
            EndHealing();
    }
}
