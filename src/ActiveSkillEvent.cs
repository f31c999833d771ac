/*
 * Fires an ActiveSkillProjectile in response to the caster's own events: its death, its attacks,
 * or finishing an enemy, each switched on by its own flag. Start subscribes and OnDestroy
 * unsubscribes under the same flags.
 */
using UnityEngine;

public class ActiveSkillEvent : MonoBehaviour
{
    public ActiveSkill activeSkill;
    public bool onAttack;
    public bool onFinishedEnemy;
    public bool onDead;

    public ActiveSkillProjectile activeSkillProjectile;

    public bool conditionState;
    public string stateName;

    void Start()
    {
        if(onDead)
            activeSkill.characterBehavior.OnDead += HandleOnDead;
        if (onAttack)
            activeSkill.characterBehavior.OnAttack += HandleOnAttack;
        if (onFinishedEnemy)
            activeSkill.characterBehavior.OnFinishEnemy += HandleOnFinishEnemy;
    }

    void OnDestroy()
    {
        if (onDead)
            activeSkill.characterBehavior.OnDead -= HandleOnDead;
        if (onAttack)
            activeSkill.characterBehavior.OnAttack -= HandleOnAttack;
        if (onFinishedEnemy)
            activeSkill.characterBehavior.OnFinishEnemy -= HandleOnFinishEnemy;
    }

    /// <summary>
    /// With conditionState, attack and finish events count only when the hit target carries the
    /// named state effect; death has no condition.
    /// </summary>
    bool Condition(BattleManager.AttackInfo attackInfo)
    {
        if (conditionState)
        {
            CharacterBehavior e = attackInfo.target;
            return e.IsContainsStateEffect(stateName);
        }
        return true;
    }
        
    void HandleOnDead()
    {
        if (activeSkillProjectile != null)
            activeSkillProjectile.Use();
    }

    void HandleOnAttack(BattleManager.AttackInfo attackInfo)
    {
        if (!Condition(attackInfo))
            return;

        if (activeSkillProjectile != null)
            activeSkillProjectile.Use();
    }

    void HandleOnFinishEnemy(BattleManager.AttackInfo attackInfo)
    {
        if (!Condition(attackInfo))
            return;

        if (activeSkillProjectile != null)
            activeSkillProjectile.Use();
    }
}
