/*
 * Fires a set of shooters one after another in round-robin order. It fires one per skill use, or,
 * when auto is set, one each time the delay timer finishes. Enabling the component goes back to
 * the first shooter and restarts the timer in auto mode.
 */
using UnityEngine;

public class ActiveSkillMultiShooter : MonoBehaviour
{
    public ActiveSkill              activeSkill;

    public ProjectileShooter[]      shooter;

    public int                      index;

    public bool                     auto;

    public Timer                    delay;

    void HandleOnUseSkill(CharacterBehavior arg1, Vector2 arg2)
    {
        if (auto)
            return;
        
        Shoot();
    }

    void OnEnable ()
    {
        index = 0;

        delay.Finish();

        if (auto)
            delay.StartTimer();
    }

    void Start ()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
    }
    
    void Update ()
    {
        if (auto)
        {
            delay.UpdateTimer();
            if (delay.isFinished)
            {
                Shoot();

                delay.StartTimer();
            }
        }
    }

    void Shoot()
    {
        shooter[index].Shoot(false);

        // Wraps back to 0 after the last shooter, so with 3 shooters the index goes 0, 1, 2, 0.
        index ++;

        if (index >= shooter.Length)
            index = 0;
    }
}
