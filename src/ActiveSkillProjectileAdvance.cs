/*
 * Fires a projectile shooter on each skill use. With swingHold set, releasing the skill calls
 * Release on the WeaponSwing of every projectile in the shooter's list. Holding the skill does
 * nothing here.
 */
using UnityEngine;

public class ActiveSkillProjectileAdvance : MonoBehaviour
{
    public ActiveSkill              activeSkill;

    public ProjectileShooter        projectileShooter;

    public bool                     swingHold;

    void Start ()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
        activeSkill.OnHoldSkill += HandleOnHoldSkill;
        activeSkill.OnReleaseSkill += HandleOnReleaseSkill;
    }

    void HandleOnReleaseSkill(CharacterBehavior obj, Vector2 axis)
    {
        if (swingHold)
        {
            foreach (var p in projectileShooter.projectileList)
            {
                // Release goes to every projectile currently in projectileList.
                WeaponSwing swing = p.GetComponent<WeaponSwing>();
                swing.Release();
            }
        }
    }

    void HandleOnHoldSkill(CharacterBehavior obj, Vector2 axis)
    {
    }

    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        projectileShooter.Shoot();
    }
}
