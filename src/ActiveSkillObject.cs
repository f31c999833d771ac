/*
 * On skill use, this can activate a target object, move it to the user's position or to a stored
 * position on chosen axes, and mirror it to face the user. When setActivate is on and the target
 * is already active, the whole use is ignored, with no move and no flip.
 */
using UnityEngine;

public class ActiveSkillObject : MonoBehaviour
{
    public ActiveSkill			activeSkill;
    
    public GameObject			target;
    

    public bool					setActivate;

    public bool					setUserPosition;
    
    public Vector3				position;

    public bool					setUserDirection;
    
    public bool x = true, y = true, z = true;



    void Start ()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
    }

    void Update()
    {
    }

    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        if (setActivate)
        {
            if (target.activeSelf)
                return;
            
            target.SetActive(true);
        }

        DoSetPosition(obj.transform.position);

        if (setUserDirection)
        {
            if (obj.motor.direction == Direction.Left )
                target.transform.localScale = new Vector3 (-1f, 1f, 1f);
            else
                target.transform.localScale = new Vector3 (1f, 1f, 1f);
        }
    }

    /// <summary>
    /// Each axis flag decides whether that coordinate is overwritten; a cleared axis keeps the
    /// target's current value. The result is written back into position, so later uses with
    /// setUserPosition off reuse the last placement.
    /// </summary>
    void DoSetPosition (Vector3 userPosition)
    {
        Vector3 p = target.transform.position;

        if (x)
        {
            if (setUserPosition)
                p.x = userPosition.x;
            else
                p.x = position.x;
        }
        if (y)
        {
            if (setUserPosition)
                p.y = userPosition.y;
            else
                p.y = position.y;
        }
        if (z)
        {
            if (setUserPosition)
                p.z = userPosition.z;
            else
                p.z = position.z;
        }
        position = p;
        
        target.transform.position = p;
    }
}
