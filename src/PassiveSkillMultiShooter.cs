/*
 * Fires an array of shooters in turn, one per delay period. Firing starts on enable when
 * activeStart is set, or otherwise once the owner's health falls below startHealthValue. Nothing
 * fires while the owner is inactive or dead, and activation lasts until the next enable.
 */
using UnityEngine;

public class PassiveSkillMultiShooter : PassiveSkill {
    public ProjectileShooter[] shooter;
    public int index;
    public Timer delay;
    public bool activeStart;
    public float startHealthValue;
    public bool isActive;

    void OnEnable() {
        index = 0;
        delay.Finish();
        if (activeStart)
        {
            isActive = true;
            delay.StartTimer();
        }
        else
        {
            isActive = false;
        }
    }

    void Start() {

    }

    void Update() {
        if(characterBehavior.gameObject.activeSelf == false)
            return;
        if (characterBehavior.isDead)
            return;

        if (isActive)
        {
            delay.UpdateTimer();
            if (delay.isFinished)
            {
                Shoot();
                delay.StartTimer();
            }
        }
        else
        {
            if (characterBehavior.state.healthValue < startHealthValue)
            {
                isActive = true;
            }
        }
    }

    void Shoot() {
        if (characterBehavior.gameObject.activeSelf == false)
            return;

        shooter[index].Shoot(false);
        index++;
        // Round-robin: with three shooters the order is 0, 1, 2, 0.
        if(index >= shooter.Length)
            index = 0;
    }
}
