/*
 * Turns on automatic firing for a list of projectile shooters for a timed window whenever the
 * linked skill is used. Use either starts firing at once or, when startTimer has a duration, waits
 * for it in Update first. The end of timer, or disabling this component, turns every shooter off
 * again.
 */
using UnityEngine;
using System.Collections.Generic;

public class ActiveSkillAutoShooter : MonoBehaviour
{
    public ActiveSkill activeSkill;
    public List<ProjectileShooter> shooter;
    public Timer startTimer;
    public Timer timer;
    bool isActivated;
    bool isStarting;

    void OnDisable()
    {
        FinishAutoShooter();
    }

    void Start()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
        timer.OnFinish += FinishAutoShooter;
    }

    void Update()
    {
        if (!activeSkill.isEnabled)
            return;
        // The start wait is ticked only while the skill is enabled and the shooters are not yet
        // active.
        if (isStarting && !isActivated && startTimer.time != 0)
        {
            startTimer.UpdateTimer();
            if (startTimer.isFinished)
            {
                isStarting = false;
                StartAutoShooter();
            }
        }
        timer.UpdateTimer();
    }

    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        isStarting = true;
        if (startTimer.time != 0)
        {
            startTimer.StartTimer();
            return;
        }
        StartAutoShooter();
    }

    void StartAutoShooter()
    {
        shooter.ForEach(s => s.autoShoot = true);
        timer.StartTimer();
        isActivated = true;
    }

    void FinishAutoShooter()
    {
        shooter.ForEach(s => s.autoShoot = false);
        isActivated = false;
        isStarting = false;
    }
}
