/*
 * Gives a skill a drop move driven through the character motor. Used on the ground, it launches
 * upward with upVelocity for upTimer, then either ends (isUpOnly), drops at once, or hangs without
 * gravity for waitTimer and then drops. Used in the air, it drops straight away; used while flying
 * or gliding, it only fires flyShooter. isFinished marks the move idle and is set again by the
 * motor's drop-finish event or by the end of the skill's cooldown; while idle, Update zeroes the
 * motor's drop velocity every frame.
 */
using UnityEngine;

public class ActiveSkillDrop : MonoBehaviour
{
    public ActiveSkill activeSkill;
    public CharacterBehavior behavior;
    public bool isFinished = true;
    public float velocity;
    public float upVelocity;
    public Timer upTimer;
    public bool isUpOnly;
    public bool isUp;
    public bool isUpFinished;
    public Timer waitTimer;
    public ProjectileShooter flyShooter;

    void Start()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
        activeSkill.characterBehavior.motor.OnDropFinish += HandleOnDropFinish;
        activeSkill.OnFinishCooldown += HandleOnFinishCooldown;
        activeSkill.characterBehavior.motor.OnFinishCharge += HandleOnFinishCharge;
    }

    void HandleOnFinishCooldown()
    {
        isFinished = true;
    }

    /// <summary>
    /// If a charge ends mid-move, the drop follows a tenth of a second later; Invoke finds
    /// DelayDrop by its name string, so renaming it breaks this.
    /// </summary>
    void HandleOnFinishCharge()
    {
        if(!isFinished)
            Invoke("DelayDrop", .1f);
    }

    void DelayDrop()
    {
        behavior.motor.Drop(velocity, true);
        isUp = false;
        isUpFinished = true;
        isFinished = false;
    }

    void OnDestroy()
    {
        activeSkill.characterBehavior.motor.OnDropFinish -= HandleOnDropFinish;
        activeSkill.characterBehavior.motor.OnFinishCharge -= HandleOnFinishCharge;
    }

    void HandleOnDropFinish()
    {
        isFinished = true;
    }

    void Update()
    {
        if (isFinished)
        {
            behavior.motor.dropVelocity = Vector2.zero;
            return;
        }

        // isUp marks the ground-start path, and setting isUpFinished makes this step run only
        // once.
        if (!isUpFinished && isUp)
        {
            upTimer.UpdateTimer();
            if (upTimer.isFinished)
            {
                if (isUpOnly)
                    isFinished = true;
                else if (waitTimer.time == 0)
                    behavior.motor.Drop(velocity, true);
                else
                    waitTimer.StartTimer();
                isUpFinished = true;
            }
        }

        // Gravity stays off during the wait; when waitTimer ends, gravity is restored and the drop
        // velocity is set.
        if(waitTimer.time != 0 && isUpFinished && isUp)
        {
            waitTimer.UpdateTimer();
            behavior.motor.gravity = false;
            if (waitTimer.isFinished)
            {
                behavior.motor.gravity = true;
                behavior.motor.SetDropVelocity(velocity, true);
            }
        }
    }

    void LateUpdate()
    {
        
    }

    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        // A second use is ignored until the current move has finished.
        if (!isFinished)
            return;
        if (obj.motor.isFly || obj.motor.glide)
        {
            if(flyShooter != null)
                flyShooter.Shoot(false);
            return;
        } 
        

        if (behavior.motor.isGrounded)
        {
            behavior.motor.Drop(upVelocity, true);
            upTimer.StartTimer();
            isUp = true;
            isUpFinished = false;
            isFinished = false;
            behavior.motor.Rising();
        }
        else
        {
            behavior.motor.Drop(velocity, true);
            isUp = false;
            isUpFinished = true;
            isFinished = false;
        }
        // Clears the motor's charge flag on both the ground and air paths.
        behavior.motor.isCharge = false;
    }
}
