/*
 * Applies the configured jump, movement, direction-lock and gravity flags to the user when the
 * skill is used, and resets them when the skill finishes.
 */
using UnityEngine;

public class ActiveSkillMovementState : MonoBehaviour
{
    public ActiveSkill              activeSkill;
    
    public CharacterBehavior        behavior;

    public bool                     isDoNotJump;

    public bool                     isDoNotMovement;

    public bool                     fixedDirection;

    public bool                     gravity = true;

    void Start ()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
        activeSkill.OnFinish += HandleOnFinish;
    }

    /// <summary>
    /// Resets to fixed defaults (jump and movement allowed, direction free, gravity on), not to the
    /// values held before the use.
    /// </summary>
    void HandleOnFinish ()
    {
        behavior.isDoNotJump = false;

        behavior.isDoNotMovement = false;   

        behavior.motor.fixedDirection = false;  

        behavior.motor.gravity = true;
    }

    void Update ()
    {
    }
    
    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        behavior = obj;

        behavior.isDoNotJump = isDoNotJump;

        behavior.isDoNotMovement = isDoNotMovement; 

        behavior.motor.fixedDirection = fixedDirection; 

        behavior.motor.gravity = gravity;
    }
}
