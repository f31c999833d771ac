/*
 * Moves a spawned knight back and forth across the battle field. It flashes its sword on start and
 * again each time it turns at a wall, until it has turned `bounce` times; after that, reaching a
 * wall despawns it. StartMove, called by ActiveSkillSpecial, sets the shooter, the animation
 * library and the shooter state. Update then measures the distances to both walls and moves the
 * knight by `vector` every frame.
 */
using System.Collections.Generic;
using UnityEngine;

public class KnightMove : MonoBehaviour
{
    public SpawnObject spawnObject;
    public CharacterBehavior characterBehavior;
    public CharacterMotor characterMotor;
    public tk2dSprite sprite;
    public tk2dSpriteAnimator spriteAnimator;
    public List<tk2dSpriteAnimation> spriteAnimation;
    public string animationName;

    public ProjectileShooter projectileShooter;
    public ProjectileShooterSetValue projectileShooterSetValue;

    public float centerDistance;
    public float leftWallDistance;
    public float rightWallDistance;

    public float speed = 1.0f;
    public float centerNearDistance = 0.5f;
    public float wallNearDistance = 1.0f;
    public int bounce;
    public int bounceCount;

    public bool isActive = false;
    public bool enableSwordFlash = true;

    /// <summary>
    /// Velocity of speed units along the current facing.
    /// </summary>
    public Vector2 vector
    {
        get
        {
            if (characterMotor.direction == Direction.Left)
            {
                return new Vector2(-speed, 0);
            }
            else
            {
                return new Vector2(speed, 0);
            }
        }
    }

    void Start()
    {
    }

    private void OnDisable()
    {
        isActive = false;
        bounceCount = 0;
    }

    public void StartMove(CharacterBehavior behavior, string projectileShooterStateName)
    {
        isActive = true;
        projectileShooter.shooter = behavior.transform;
        projectileShooter.motor = behavior.motor;
        bounceCount = 0;

        // Picks the animation library whose name matches animationName; if none matches, Find
        // returns null.
        spriteAnimator.Library = spriteAnimation.Find(
            (tk2dSpriteAnimation f) =>
            f.name == animationName
            );

        projectileShooterSetValue.SetState(projectileShooterStateName);
        SwordFlash();
    }

    private void Finish()
    {
        isActive = false;
        bounceCount = 0;
        spawnObject.Despawn();
    }

    private void SwordFlash()
    {
        projectileShooter.Shoot(false);
    }

    private void Bounce()
    {
        // Once the turn count is reached, touching a wall ends the move, provided the knight is
        // less than 2 units past that wall.
        if (bounceCount >= bounce)
        {
            if (characterMotor.direction == Direction.Left)
            {
                if (leftWallDistance > -2.0f)
                {
                    Finish();
                }
            }
            else if (characterMotor.direction == Direction.Right)
            {
                if (rightWallDistance > -2.0f)
                {
                    Finish();
                }
            }
            return;
        }

        // Otherwise it flashes, counts and turns; with bounce 3 it turns three times and then
        // finishes at the fourth wall.
        SwordFlash();
        ++bounceCount;
        characterMotor.TurnBack();
    }

    void Update()
    {
        if (!isActive)
        {
            return;
        }

        // Wall distances are positive inside the field and negative past a wall.
        leftWallDistance = (transform.position.x - BattleManager.fieldLeftSide.x);
        rightWallDistance = (BattleManager.fieldRightSide.x - transform.position.x);
        centerDistance = Mathf.Abs(transform.position.x - BattleManager.fieldCenter.x);

        // Only the wall ahead is checked; after a turn the facing changes, so the next frame
        // checks the other wall.
        if (characterMotor.direction == Direction.Left)
        {
            if (wallNearDistance >= leftWallDistance)
            {
                Bounce();
            }
        }
        else if (characterMotor.direction == Direction.Right)
        {
            if (wallNearDistance >= rightWallDistance)
            {
                Bounce();
            }
        }
        characterMotor.Move(vector);
    }
}
