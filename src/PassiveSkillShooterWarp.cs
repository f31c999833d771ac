/*
 * Teleports characters when projectiles from one shooter hit or end. On a hit it can move
 * shooter.shooter and the enemy, and with projectilePoint the projectile's shooter moves to where
 * the projectile ended. Every destination is clamped to the battle field bounds.
 */
using UnityEngine;

public class PassiveSkillShooterWarp : PassiveSkill {
    public ProjectileShooter shooter;

    public bool warpEnemy;
    public bool warpShooter;
    public bool projectilePoint;

    public Transform warpPoint;


    void Start() {
        if (projectilePoint)
        {
            shooter.OnDeadProjectile += HandleOnDeadProjectile;
        }
        shooter.OnCollideEnemey += HandleOnCollideEnemey;
    }

    void OnDestroy() {
        if(projectilePoint)
            shooter.OnDeadProjectile -= HandleOnDeadProjectile;
        shooter.OnCollideEnemey -= HandleOnCollideEnemey;
    }

    void Warp(Vector3 position, Transform target) {
        Vector3 pos = position;
        pos = CustomUtility.Limit(pos, BattleManager.fieldMin, BattleManager.fieldMax);

        target.position = pos;
    }

    void HandleOnCollideEnemey(Projectile projectile, CharacterBehavior collide) {
        if(isEnabled == false)
            return;

        if(warpShooter) {
            if(warpPoint == null)
                Warp(collide.transform.position, shooter.shooter);
            else
                Warp(warpPoint.position, shooter.shooter);
        }

        // This runs after the shooter warp. With both flags set and no warpPoint, the shooter
        // first moves onto the enemy, and the enemy is then moved to that new spot, leaving both
        // there.
        if(warpEnemy) {
            if(warpPoint == null)
                Warp(shooter.shooter.position, collide.transform);
            else
                Warp(warpPoint.position, collide.transform);
        }
    }

    void HandleOnDeadProjectile(Projectile projectile, Projectile.EventType type) {
        if(isEnabled == false)
            return;

        if(projectilePoint) {
            Warp(projectile.transform.position, projectile.shooter);
        }
    }
}
