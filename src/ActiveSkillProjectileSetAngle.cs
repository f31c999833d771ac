/*
 * Rotates the shooters of an ActiveSkillProjectile around z each time it raises OnShoot, so the
 * angle is set just before the shot fires. Type chooses how the input axis maps to an angle.
 * Normal uses three configured angles for up, level and down. Angle5 adds straight and diagonal
 * up. Angle8 also adds the downward directions. projectileShooter, and anotherShooter when
 * assigned, both get the same angle.
 */
using System;
using UnityEngine;

public class ActiveSkillProjectileSetAngle : MonoBehaviour
{
    public ActiveSkillProjectile            activeSkill;

    public float                            upAngle;
    public float                            normalAnagle;
    public float                            downAngle;

    public Type                             type;


    public enum Type
    {
        Normal,
        Angle5,
        Angle8,
    }
    
    void Start ()
    {
        activeSkill.OnShoot += HandleOnShoot;
    }
    
    void Update ()
    {
    }

    /// <summary>
    /// Level input uses normalAnagle, negative y uses downAngle and positive y uses upAngle; facing
    /// left negates the result, so an upAngle of 30 becomes -30.
    /// </summary>
    void SetNormal(CharacterBehavior obj, Vector2 axis)
    {
        float angle = normalAnagle;

        if (axis.y < 0)
        {
            angle = downAngle;
        }
        else if (axis.y > 0 )
        {
            angle = upAngle;
        }
            
        if (obj.motor.direction == Direction.Left )
            angle = -angle;
        
        activeSkill.projectileShooter.transform.eulerAngles = new Vector3 (0f, 0f, angle);
        
        if (activeSkill.anotherShooter != null)
            activeSkill.anotherShooter.transform.eulerAngles = new Vector3 (0f, 0f, angle);
    }

    /// <summary>
    /// Facing right, straight up gives 90, diagonal up 45, anything else normalAnagle. Facing left
    /// negates the up angles and then subtracts 180: straight up gives -270, the same direction as
    /// 90, and diagonal up gives -225, pointing up-left.
    /// </summary>
    void SetAngle5(CharacterBehavior obj, Vector2 axis)
    {
        float angle = normalAnagle;
            
        if (obj.motor.direction == Direction.Left )
        {
            if (axis.x == 0 && axis.y > 0)
                angle = - 90f;
            else if (axis.x != 0 && axis.y > 0)
                angle = - 45f;
            angle -= 180f;
        }
        else
        {
            if (axis.x == 0 && axis.y > 0)
                angle = 90f;
            else if (axis.x != 0 && axis.y > 0)
                angle = 45f;
        }
        
        activeSkill.projectileShooter.transform.eulerAngles = new Vector3 (0f, 0f, angle);
        
        if (activeSkill.anotherShooter != null)
            activeSkill.anotherShooter.transform.eulerAngles = new Vector3 (0f, 0f, angle);
    }

    /// <summary>
    /// Adds the downward cases. Facing right, straight down gives -90 and diagonal down -45. Facing
    /// left, they start at 90 and 45, and the 180 subtraction turns them into -90 and -135.
    /// </summary>
    void SetAngle8(CharacterBehavior obj, Vector2 axis)
    {
        float angle = normalAnagle;

        if (obj.motor.direction == Direction.Left )
        {
            if (axis.x == 0 && axis.y > 0)
                angle = - 90f;
            else if (axis.x != 0 && axis.y > 0)
                angle = - 45f;
            else if (axis.x == 0 && axis.y < 0)
                angle = 90f;
            else if (axis.x != 0 && axis.y < 0)
                angle = 45f;
            angle -= 180f;
        }
        else
        {
            if (axis.x == 0 && axis.y > 0)
                angle = 90f;
            else if (axis.x != 0 && axis.y > 0)
                angle = 45f;
            else if (axis.x == 0 && axis.y < 0)
                angle = - 90f;
            else if (axis.x != 0 && axis.y < 0)
                angle = - 45;
        }
        
        activeSkill.projectileShooter.transform.eulerAngles = new Vector3 (0f, 0f, angle);
        
        if (activeSkill.anotherShooter != null)
            activeSkill.anotherShooter.transform.eulerAngles = new Vector3 (0f, 0f, angle);
    }
    
    void HandleOnShoot(CharacterBehavior obj, Vector2 axis, bool isCharged)
    {
        // Any other Type value leaves the shooters' angle unchanged.
        switch (type)
        {
        case Type.Normal :
            SetNormal(obj, axis);
            break;
            
        case Type.Angle5 :
            SetAngle5(obj, axis);
            break;
            
        case Type.Angle8 :
            SetAngle8(obj, axis);
            break;
        }
    }
}
