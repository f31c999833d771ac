/*
 * Drives a projectile shooter for an active skill. On use it turns the user toward the input, can
 * wait a start delay, positions the shooter and fires. After that it can keep firing on a timer
 * (auto shoot) or while the button is held (hold shoot). Release can change the movement data and
 * layer of projectiles already fired. Each shot can cost resource and raises OnShoot so listeners
 * can aim first. When the skill has a charge time, the shot uses the shooter matching the charge
 * power. currentProjectileShooter is replaced by anotherShooter when that shooter's item is
 * equipped.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class ActiveSkillProjectile : MonoBehaviour
{
    public ActiveSkill              activeSkill;

    public ProjectileShooter        projectileShooter;

    /// <summary>
    /// Shooter actually fired; set to projectileShooter in Start and possibly replaced by
    /// AnotherShooterCondition.
    /// </summary>
    public ProjectileShooter        currentProjectileShooter;

    public ProjectileShooter        anotherShooter;

    public string                   movementsName;

    public string                   releaseMovementsName;

    public bool                     setMovements;

    public string                   releaseLayer;

    public bool                     holdShoot;

    public int                      holdShootCount;

    [SerializeField]
    int                             holdShootCounter;

    public Timer                    holdDelay;

    public bool                     autoInverse;

    public int                      shootCost;

    public bool                     autoShoot;

    public Timer                    autoShootDelay;

    public int                      autoShootCount;

    public int                      autoShootCounter;

    public PositionSetting          shooterPositionSetting;

    public bool                     allTarget;

    public bool                     lockDirection;

    public Direction                startDirection;
    
    public Vector3                  shooterOffset;

    /// <summary>
    /// Grows by shooterOffset after each positioned shot and is reset to zero at each start, so
    /// successive shots step apart.
    /// </summary>
    public Vector3                  currentShooterOffset;
    
    public Vector3                  startShooterPosition;

    public Vector3                  currentShooterPosition;

    public List<ProjectileShooter>  chargeShooter;



    /// <summary>
    /// user and axis are captured when auto shooting starts and reused by Update for every later
    /// auto shot.
    /// </summary>
    CharacterBehavior               user;

    Vector2                         axis;
    
    public Timer startDelay;
    /// <summary>
    /// Input saved at use time so that a delayed start fires with it.
    /// </summary>
    Vector2                         startAxis;
    
    /// <summary>
    /// Set once the first shot is fired and cleared on finish; while false with a nonzero start
    /// delay, Update only advances that delay.
    /// </summary>
    bool                            isStarted;

    public bool                     isAutoShooting { get; private set; }

    public int                      anotherShooterItemID = -1;

    public bool                     autoAim;

    /// <summary>
    /// True whenever the skill has a nonzero charge time, which routes _Shoot to chargeShooter.
    /// </summary>
    public bool                     useChargeShot
    {
        get
        {
            return activeSkill.chargeTime.time == 0 ? false : true;
        }
    }

    /// <summary>
    /// Switches to anotherShooter only when one is assigned, anotherShooterItemID is not -1, and
    /// that ID is in the player's equipped passive skill list. Otherwise it returns false and
    /// leaves currentProjectileShooter as it was. It runs once, in Start.
    /// </summary>
    bool AnotherShooterCondition()
    {
        if (anotherShooter == null)
            return false;

        if (anotherShooterItemID != -1)
        {
            // 원래 있는 스킬에 붙는 샷이면
            if (!PlayerManager.instance.equipment.passiveSkillList.Exists(p => p == anotherShooterItemID))
            {
                return false;
            }
        }
        else
        {
            return false;
        }
        
        currentProjectileShooter = anotherShooter;

        return true;
    }

    /// <summary>
    /// When false, skill use events are ignored and firing happens only through the public Use
    /// methods.
    /// </summary>
    public bool onUse = true;

    void Start ()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;
        activeSkill.OnHoldSkill += HandleOnHoldSkill;
        
        activeSkill.OnStartHoldSkill += HandleOnStartHoldSkill;
        activeSkill.OnReleaseSkill += HandleOnReleaseSkill;
        
        activeSkill.OnFinish += HandleOnFinish;

        // Must come before AnotherShooterCondition, which may overwrite it.
        currentProjectileShooter = projectileShooter;

        AnotherShooterCondition();
    }

    void HandleOnFinish ()
    {
        isStarted = false;
    }
    
    void Update ()
    {
        if (!activeSkill.isUsingSkill)
            return;
        
        // With a start delay, Update waits here until the timer finishes, then starts the shooter
        // with the saved startAxis; after that isStarted skips this block.
        if (startDelay.time != 0 && !isStarted)
        {
            startDelay.UpdateTimer();
            
            if (startDelay.isFinished)
                StartShooter(activeSkill.characterBehavior, startAxis);
            else
                return;
        }
        
        if (autoShoot)
        {
            // autoShootCount 0 means no limit; with 3, auto shots stop once autoShootCounter
            // reaches 3, not counting the first shot fired by StartShooter.
            if (autoShootCount != 0 && autoShootCounter >= autoShootCount)
                return;
            
            autoShootDelay.UpdateTimer();

            if (autoShootDelay.isFinished)
            {
                // Repositioning before each auto shot lets a tracking shooter follow its base
                // point and keeps the offset stepping.
                DoSetPosition();
        
                Shoot(user, axis);
                
                autoShootDelay.StartTimer();

                autoShootCounter ++;
            }
        }
    }

    /// <summary>
    /// Raised from _Shoot before every shot with the user, input axis and charged flag, so
    /// listeners such as ActiveSkillProjectileSetAngle can rotate the shooter before it fires.
    /// </summary>
    public event System.Action<CharacterBehavior, Vector2, bool>  OnShoot;

    void HandleOnStartHoldSkill(CharacterBehavior obj, Vector2 axis)
    {
        holdDelay.StartTimer();

        holdShootCounter = 0;
    }

    void HandleOnHoldSkill(CharacterBehavior obj, Vector2 axis)
    {
        // holdShootCount 0 means unlimited; otherwise hold shots stop at holdShootCount - 1, so 3
        // allows two hold shots, and the hold timer stops advancing once the limit is hit.
        if (holdShootCount != 0 && holdShootCounter >= holdShootCount - 1)
            return;
        
        holdDelay.UpdateTimer();

        if (obj != null)
            if (holdShoot && activeSkill.hold && holdDelay.isFinished)
            {
                holdShootCounter ++;
                Shoot(obj, axis);
                
                holdDelay.StartTimer();

                // Each hold shot consumes items, as the first shot does.
                activeSkill.UseItems();
            }
    }

    /// <summary>
    /// Only acts when setMovements is set. It rewrites the movement data, the layer, or both for
    /// every projectile in currentProjectileShooter's list, and an empty name skips its part.
    /// </summary>
    void HandleOnReleaseSkill(CharacterBehavior obj, Vector2 axis)
    {
        if (!setMovements)
            return;
        
        if (releaseMovementsName != string.Empty && releaseLayer != string.Empty)
        {
            Movements.Data data = MovementsObject.GetMevementsData(releaseMovementsName);
            
            int layer = LayerMask.NameToLayer(releaseLayer);
            foreach (var p in currentProjectileShooter.projectileList)
            {
                p.movementsObject.SetMevementsData(data, true);

                CustomUtility.SetLayerRecursively(p.gameObject, layer);
            }
        }
        else if (releaseMovementsName != string.Empty)
        {
            Movements.Data data = MovementsObject.GetMevementsData(releaseMovementsName);

            currentProjectileShooter.projectileList.ForEach(p => {
                p.movementsObject.SetMevementsData(data, true);
            });
        }
        else if (releaseLayer != string.Empty)
        {
            int layer = LayerMask.NameToLayer(releaseLayer);

            currentProjectileShooter.projectileList.ForEach(p => {
                CustomUtility.SetLayerRecursively(p.gameObject, layer);
            });
        }
    }
    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        if (onUse)
            UseSkill(obj, axis);
    }

    /// <summary>
    /// Passes the axis field, which holds the axis saved by the last auto-shoot start, or zero
    /// before any.
    /// </summary>
    public void Use()
    {
        UseSkill(activeSkill.characterBehavior, axis);
    }

    public void Use(CharacterBehavior obj, Vector2 axis)
    {
        UseSkill(obj, axis);
    }

    /// <summary>
    /// Turns the user toward a nonzero horizontal input first, so direction-dependent positioning
    /// and mirroring use the new facing; zero x keeps the current facing.
    /// </summary>
    void UseSkill(CharacterBehavior obj, Vector2 axis)
    {
        if (axis.x < 0)
            obj.motor.TurnLeft(true);
        else if (axis.x > 0)
            obj.motor.TurnRight(true);
        
        startAxis = axis;
        
        // A zero start delay fires immediately; otherwise Update fires once the delay finishes.
        if (startDelay.time == 0)
            StartShooter(obj, axis);
        else
            startDelay.StartTimer();
    }

    /// <summary>
    /// In auto mode this stores the user and axis and starts the auto timer, so the next auto shot
    /// comes one full delay after this first shot. The offset resets to zero, and
    /// DoSetPosition(true) records the start direction and position.
    /// </summary>
    void StartShooter(CharacterBehavior obj, Vector2 axis)
    {
        if (autoShoot)
        {
            user = obj;
            
            this.axis = axis;
            
            isAutoShooting = true;
            
            autoShootDelay.StartTimer();

            autoShootCounter = 0;
        }
        
        currentShooterOffset = Vector3.zero;
        
        DoSetPosition(true);
        
        Shoot(obj, axis);
        
        // Items are consumed once per start, not per auto shot.
        activeSkill.UseItems();

        isStarted = true;
    }

    /// <summary>
    /// Rotates the current shooter to point at a target: the user's BattleBehaviour target if that
    /// component exists, otherwise the closest enemy. The angle is atan2 of the direction from this
    /// object's position, negated when facing left; a target straight above gives 90 degrees, or
    /// -90 facing left. Nothing changes if there is no target.
    /// </summary>
    void AutoAim ()
    {
        BattleBehaviour me = activeSkill.characterBehavior.GetComponent<BattleBehaviour>();
        if (me != null)
        {
            if (me.target == null)
                return;

            Vector3 vectorToTarget = me.target.transform.position - transform.position;
            vectorToTarget.Normalize();

            Vector3 euler = Vector3.zero;
            euler.z = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

            if (activeSkill.characterBehavior.motor.direction == Direction.Left )
            {
                currentProjectileShooter.transform.eulerAngles = -euler;
            }
            else
            {
                currentProjectileShooter.transform.eulerAngles = euler;
            }
        }
        else
        {
            CharacterBehavior target = BattleManager.SearchClosestEnemy();
            if (target != null)
            {
                Vector3 vectorToTarget = target.transform.position - transform.position;
                vectorToTarget.Normalize();

                Vector3 euler = Vector3.zero;
                euler.z = Mathf.Atan2(vectorToTarget.y, vectorToTarget.x) * Mathf.Rad2Deg;

                if (activeSkill.characterBehavior.motor.direction == Direction.Left )
                {
                    currentProjectileShooter.transform.eulerAngles = -euler;
                }
                else
                {
                    currentProjectileShooter.transform.eulerAngles = euler;
                }
            }
        }
    }
    
    /// <summary>
    /// After optional auto aim, this places the shooter only when shooterPositionSetting is
    /// enabled. The base point is the closest enemy's dropPoint when closestTarget is set and an
    /// enemy exists, otherwise the user's position. With once, the direction and position captured
    /// on the start call are reused for later shots, and the position may be clamped by limit.
    /// Without once, the current base point is used each time.
    /// </summary>
    void DoSetPosition(bool start = false)
    {
        if (autoAim)
        {
            AutoAim();
        }

        if (!shooterPositionSetting.isEnabled)
            return;
        
        Vector3 position = Vector3.zero;

        Vector3 setOffset = currentShooterOffset;

        Direction direction = activeSkill.characterBehavior.motor.direction;

        if (start)
            startDirection = direction;

        if (shooterPositionSetting.once)
            direction = startDirection;

        // Facing left mirrors the offset's x and sets offsetFlipX; an offset of (2,1,0) becomes
        // (-2,1,0).
        if (direction == Direction.Left)
        {
            shooterPositionSetting.offsetFlipX = true;
            setOffset.x = -currentShooterOffset.x;
        }
        else if (direction == Direction.Right)
        {
            shooterPositionSetting.offsetFlipX = false;
        }
        
        if (shooterPositionSetting.closestTarget)
        {
            CharacterBehavior closest = BattleManager.SearchClosestEnemy();
            if (closest != null)
                position = closest.dropPoint;
            else
                position = activeSkill.characterBehavior.transform.position;
        }
        else
        {
            position = activeSkill.characterBehavior.transform.position;
        }

        if (shooterPositionSetting.once)
        {
            if (start)
                startShooterPosition = position;
            
            // 가장 처음의 좌표
            // 한번만 발사이면서 사거리 설정이 있으면, 최초 발사 위치로 부터 사거리 설정
            if (start && shooterPositionSetting.limit.isEnabled)
                startShooterPosition = shooterPositionSetting.limit.GetLimit(position);
            
            // With a start position of (0,0,0), a shooterOffset of (1,0,0) and the user facing
            // right, successive shots are placed at x 0, 1, 2 as the offset grows.
            currentShooterPosition = startShooterPosition + setOffset;
        }
        else
        {
            // 추적하는 타입은 지속적으로 좌표 설정
            currentShooterPosition = position + setOffset;
        }

        shooterPositionSetting.SetPosition(currentProjectileShooter.transform, currentShooterPosition);

        // 샷이 나가므로 좌표 증가.
        currentShooterOffset += shooterOffset;
    }

    void Shoot(CharacterBehavior obj, Vector2 axis)
    {
        // In allTarget mode this fires once per enemy, with the shooter placed at each enemy's
        // dropPoint; if position setting is disabled, the loop breaks before any shot and nothing
        // fires.
        if (allTarget)
        {
            foreach (var target in BattleManager.instance.enemys)
            {
                if (!shooterPositionSetting.isEnabled)
                    break;
                
                Vector3 position = Vector3.zero;

                Vector3 setOffset = currentShooterOffset;

                if (activeSkill.characterBehavior.motor.direction == Direction.Left)
                {
                    shooterPositionSetting.offsetFlipX = true;
                    setOffset.x = currentShooterOffset.x;
                }
                else if (activeSkill.characterBehavior.motor.direction == Direction.Right)
                {
                    shooterPositionSetting.offsetFlipX = false;
                }
                
                // A null enemy entry falls back to the user's position plus the current offset.
                if (target != null)
                    position = target.dropPoint;
                else
                    position = activeSkill.characterBehavior.transform.position + setOffset;
                
                shooterPositionSetting.SetPosition(currentProjectileShooter.transform, position);
                
                _Shoot(obj, axis);
            }
        }
        else
        {
            _Shoot(obj, axis);
        }
    }

    void _Shoot(CharacterBehavior obj, Vector2 axis)
    {
        // Resource is deducted per fired shot, so allTarget deducts once per enemy.
        if (shootCost != 0)
            activeSkill.resource -= shootCost;
        
        if (OnShoot != null)
            OnShoot(obj, axis, activeSkill.isCharged);
        
        if (movementsName != string.Empty)
            if (setMovements)
                currentProjectileShooter.movementsName = movementsName;
        
        // Sets the shooter's inverse flag from the user's current facing.
        if (autoInverse)
        {
            if (obj.motor.direction == Direction.Left )
            {
                currentProjectileShooter.inverse = true;
            }
            else
            {
                currentProjectileShooter.inverse = false;                    
            }
        }
        
        // A charged shot picks chargeShooter by chargePower and then resets the charge; a null
        // slot skips firing but still resets.
        if (useChargeShot)
        {
            if (chargeShooter[activeSkill.chargePower] != null)
                chargeShooter[activeSkill.chargePower].Shoot();

            activeSkill.ResetCharge();
        }
        else
        {
            currentProjectileShooter.Shoot();
        }
    }

    /// <summary>
    /// Positions the shooter and fires it directly, without resource cost, OnShoot, item use,
    /// allTarget or charge handling.
    /// </summary>
    public void Shoot(CharacterBehavior obj)
    {
        DoSetPosition();

        if (movementsName != string.Empty)
            if (setMovements)
                currentProjectileShooter.movementsName = movementsName;

        if (autoInverse)
        {
            if (obj.motor.direction == Direction.Left )
            {
                currentProjectileShooter.inverse = true;
            }
            else
            {
                currentProjectileShooter.inverse = false;                    
            }
        }

        currentProjectileShooter.Shoot();
    }
}
