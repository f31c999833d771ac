/*
 * Makes the character dash horizontally while a skill is in use. On use it flags the motor as
 * charging, takes a direction from the input axis or from the character's facing, and starts the
 * field shooter at the character's x. LateUpdate moves the motor along that vector each frame
 * while the skill is in use and the motor is still charging. Otherwise, or when the motor reports
 * the charge finished, it stops both.
 */
using UnityEngine;

public class ActiveSkillCharge : MonoBehaviour
{
    public ActiveSkill activeSkill;
    public CharacterBehavior behavior;
    public Vector2 vector;
    public Direction direction;
    public bool axisReverse;
    public bool reverse;
    public Vector2 axis;
    public FieldShooter fieldShooter;

    void Start()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
        behavior.motor.OnFinishCharge += HandleOnFinishCharge;
    }

    void OnDestroy()
    {
        activeSkill.OnUseSkill -= HandleOnUseSkill;
        behavior.motor.OnFinishCharge -= HandleOnFinishCharge;
    }

    void Finish()
    {
        fieldShooter.autoFire = false;
        behavior.motor.isCharge = false;
    }

    void LateUpdate()
    {
        if (activeSkill.isUsingSkill && behavior.motor.isCharge)
            behavior.motor.Move(vector);
        else
            Finish();
    }

    void HandleOnFinishCharge()
    {
        Finish();
    }

    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        this.behavior = obj;
        this.direction = behavior.motor.direction;
        behavior.motor.DropCancel();
        behavior.motor.isCharge = true;
        // With axisReverse, holding down makes a charge with no horizontal input go against the
        // facing.
        if (axisReverse)
        {
            if (axis.y < 0)
                reverse = true;
            else
                reverse = false;
        }

        // Horizontal input wins and turns the character. For example, axis (0,-1) with axisReverse
        // while facing right gives vector (-1,0).
        if (axis.x == 0)
            DoSetVector();
        else if (axis.x < 0)
        {
            vector = new Vector2(-1, 0);
            behavior.motor.TurnLeft(true);
        }
        else
        {
            vector = new Vector2(1, 0);
            behavior.motor.TurnRight(true);
        }

        fieldShooter.AutoFire(obj.transform.position.x);
    }

    /// <summary>
    /// A facing other than Left or Right leaves a zero vector, so there is no movement.
    /// </summary>
    void DoSetVector()
    {
        vector = Vector2.zero;
        direction = behavior.motor.direction;

        if (!reverse)
        {
            if (direction == Direction.Left)
                vector = new Vector2(-1, 0);
            else if (direction == Direction.Right)
                vector = new Vector2(1, 0);
        }
        else
        {
            if (direction == Direction.Left)
                vector = new Vector2(1, 0);
            else if (direction == Direction.Right)
                vector = new Vector2(-1, 0);
        }
    }
}
