/*
 * Switches a character between a passive set and an active set of passive-skill objects and state
 * effects. On skill use, isActive is set true: the active transform is enabled, the passive one
 * disabled, the active states added and the passive ones removed. On initialize and finish it is
 * set false and the reverse happens. States are looked up by name in Awake. Any state that comes
 * back null, and any null transform, is skipped.
 */
using UnityEngine;

public class ActiveSkillOnPassiveSkill : MonoBehaviour
{
    public ActiveSkill      activeSkill;

    public Transform        passivePassive;

    public Transform        activePassive;

    public string           passiveStateName;

    public string           activeStateName;

    CharacterState			passiveState;

    CharacterState          activeState;

    public string           passiveMeleeStateName;

    public string           activeMeleeStateName;

    CharacterState          passiveMeleeState;

    CharacterState          activeMeleeState;

    bool                    _isActive;

    /// <summary>
    /// The setter does the full swap on every assignment, even when the value is unchanged, so
    /// assigning the same value again calls AddStateEffect and RemoveStateEffect again.
    /// </summary>
    public bool             isActive
    {
        get
        {
            return _isActive;
        }
        set
        {
            _isActive = value;

            if (_isActive)
            {
                SetActivePassive(passivePassive, false);

                SetActivePassive(activePassive, true);

                if (activeState != null)
                {
                    // The last argument is false for the plain states and true for the melee
                    // states, in both branches.
                    BattleManager.AddStateEffect(activeSkill.characterBehavior, activeState, activeSkill.characterBehavior, false);
                }

                if (passiveState != null)
                {
                    BattleManager.RemoveStateEffect(activeSkill.characterBehavior, passiveState, 1);
                }

                if (activeMeleeState != null)
                {
                    BattleManager.AddStateEffect(activeSkill.characterBehavior, activeMeleeState, activeSkill.characterBehavior, true);
                }

                if (passiveMeleeState != null)
                {
                    BattleManager.RemoveStateEffect(activeSkill.characterBehavior, passiveMeleeState, 1);
                }
            }
            else
            {
                SetActivePassive(passivePassive, true);

                SetActivePassive(activePassive, false);

                if (passiveState != null)
                {
                    BattleManager.AddStateEffect(activeSkill.characterBehavior, passiveState, activeSkill.characterBehavior, false);
                }

                if (activeState != null)
                {
                    BattleManager.RemoveStateEffect(activeSkill.characterBehavior, activeState, 1);
                }

                if (passiveMeleeState != null)
                {
                    BattleManager.AddStateEffect(activeSkill.characterBehavior, passiveMeleeState, activeSkill.characterBehavior, true);
                }

                if (activeMeleeState != null)
                {
                    BattleManager.RemoveStateEffect(activeSkill.characterBehavior, activeMeleeState, 1);
                }
            }
        }
    }

    /// <summary>
    /// Sets both the GameObject's active flag and the isEnabled flag of every PassiveSkill
    /// component on that same object. Components on child objects are not touched.
    /// </summary>
    void SetActivePassive(Transform transform, bool value)
    {
        if (transform == null)
            return;

        transform.gameObject.SetActive(value);

        PassiveSkill[] passiveSkills = transform.GetComponents<PassiveSkill>();
        foreach (var p in passiveSkills)
        {
            p.isEnabled = value;
        }
    }

    /// <summary>
    /// States are resolved here, before the handlers subscribed below can first assign isActive.
    /// </summary>
    void Awake()
    {
        passiveState = BattleManager.instance.stateData.GetSkillData(passiveStateName);

        activeState = BattleManager.instance.stateData.GetSkillData(activeStateName);

        passiveMeleeState = BattleManager.instance.stateData.GetSkillData(passiveMeleeStateName);

        activeMeleeState = BattleManager.instance.stateData.GetSkillData(activeMeleeStateName);

        activeSkill.OnInitialize += HandleOnInitialize;

        activeSkill.OnUseSkill += HandleOnUseSkill;

        activeSkill.OnFinish += HandleOnFinish;
    }

    void HandleOnFinish ()
    {
        isActive = false;
    }

    void HandleOnInitialize ()
    {
        isActive = false;
    }

    void Update ()
    {
        if (!isActive)
            return;
    }
    
    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        isActive = true;
    }
}
