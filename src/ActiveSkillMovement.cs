/*
 * Pushes an airborne user with a fixed velocity when the skill is used, mirrors it on x when the
 * user faces left, and takes motor control away until the user lands. A use on the ground is
 * ignored. Until it finishes, Update reapplies the force each frame unless once is set, and
 * landing gives control back.
 */
using UnityEngine;

public class ActiveSkillMovement : MonoBehaviour
{
    public ActiveSkill              activeSkill;

    public CharacterBehavior        behavior;

    public Vector2                  velocity;

    /// <summary>
    /// Per-use copy of velocity, with x negated for a left-facing user.
    /// </summary>
    private Vector2                 v;

    public bool                     set;

    public bool                     once;
    
    public bool                     isFinished = true;
    
    void Start ()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
    }
    
    void Update ()
    {
        if (isFinished)
            return;
        
        if (!once)
            behavior.motor.ForceMove(v, set);

        if (behavior.motor.isGrounded)
            Finish();
    }

    void Finish()
    {
        isFinished = true;
        
        behavior.motor.isControlled = true;
    }
    
    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        behavior = obj;

        if (behavior.motor.isGrounded)
            return;

        isFinished = false;

        v = velocity;
        if (behavior.motor.direction == Direction.Left)
            v.x = -v.x;

        behavior.motor.isControlled = false;

        behavior.motor.forceFriction = new Vector2(0.8f, 0.8f);

        behavior.motor.ForceMove(v, set);
    }
}
