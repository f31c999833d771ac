/*
 * Asks every LiftCreator in the list to create at the current position of the skill's user on each
 * use.
 */
using System.Collections.Generic;
using UnityEngine;

public class ActiveSkillLift : MonoBehaviour
{
    public ActiveSkill              activeSkill;

    public List<LiftCreator>        liftCreators;
    
    void Start ()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
    }
    
    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        liftCreators.ForEach(c => {
            c.Create(activeSkill.characterBehavior.transform.position);
        });
    }
}
