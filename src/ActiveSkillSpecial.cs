/*
 * Runs the special-case behaviour for an active skill. On each use of the attached ActiveSkill, it
 * turns the user toward the input and then calls all of its special routines in a fixed order.
 * Each routine spawns or changes something only when its own inspector flag is set, so several
 * specials can fire from one use. Most routines spawn a pooled object and hand it the user, a
 * direction and state data. Shine sword 2 and rolling sword instead change the user's own weapon.
 * Those changes are undone when the shared `time` timer, whose length is read from the skill's
 * state data in Start, runs out, or when the component is disabled.
 */
using System.Collections;
using UnityEngine;

/// <summary>
/// 액티브 스킬 중에서 특별한 경우의 로직 단
/// </summary>
public class ActiveSkillSpecial : MonoBehaviour
{
    /// <summary>
    /// Source of the OnUseSkill event and of the character whose weapon shine sword 2 and rolling
    /// sword change; it must be assigned before Start runs.
    /// </summary>
    public ActiveSkill activeSkill;
    /// <summary>
    /// Inspector flags that pick which specials run on use; any combination may be set, and each
    /// routine checks only its own flag.
    /// </summary>
    public bool dragonBreath = false;
    public bool mirageSword = false;
    public bool titanFist = false;
    public bool newTitanFist = false;
    public bool shineSword = false;
    public bool shineSword2 = false;
    public bool rollingSword = false;
    public bool knightSkill = false;

    /// <summary>
    /// Base bounce count for the knight skill; with auto charge the charge power is added, so the
    /// default 1 with charge power 2 gives 3.
    /// </summary>
    public int bounce = 1;

    public bool directionSprite = true;

    /// <summary>
    /// Weapon sprite name and battle weapon sprite id saved when shine sword 2 starts and written
    /// back when it ends.
    /// </summary>
    public string beforeWeaponSprite;
    public int beforeBattleWeaponSprite;
    /// <summary>
    /// True while shine sword 2 is active; it blocks a second start from overwriting the saved
    /// sprites and gates both the update and the end steps.
    /// </summary>
    public bool isShining = false;

    /// <summary>
    /// Handle of the running titan fist coroutine, kept so Stop can cancel it before a restart or
    /// on disable.
    /// </summary>
    IEnumerator titanFistCoroutine;

    /// <summary>
    /// Shared duration for rolling sword and shine sword 2; it is started by either of them, and
    /// once it is finished Update runs both end routines.
    /// </summary>
    public Timer time;
    /// <summary>
    /// Grow-in timer for the shine sword 2 weapon scale; a time of zero skips scaling and starts
    /// rotation at once.
    /// </summary>
    public Timer scalingTime;
    public EaserEase scalingEaseType;

    /// <summary>
    /// Drives the weapon swing offset from 0 to -90 degrees once scaling is done.
    /// </summary>
    public Timer rotateTime;
    public EaserEase rotateEaseType;
    /// <summary>
    /// Set once rotation has begun, so the rotate timer is started only once per shine.
    /// </summary>
    public bool isRotateStart = false;

    public ActiveSkillEffect shinigEffect;

    public ProjectileShooter shiningShooter;
    /// <summary>
    /// Fired from the last mirage's position when the mirage sword calls back at its end.
    /// </summary>
    public ProjectileShooter mirageShooter;
    /// <summary>
    /// Handed to every new titan fist spawned by NewTitanFist.
    /// </summary>
    public ProjectileShooter titanFistGroundPound;
    public ProjectileShooter titanFistRock;

    /// <summary>
    /// Name handed to KnightMove to choose its animation library.
    /// </summary>
    public string animationName = string.Empty;
    /// <summary>
    /// Last spawned mirage sword, read by EndMirageSword; a newer use replaces it.
    /// </summary>
    MirageSword mirage;

    /// <summary>
    /// Subscribes to skill use and reads the skill duration; the factory state data must already
    /// hold an entry for mainStateName.
    /// </summary>
    void Start()
    {
        activeSkill.OnUseSkill += HandleOnUseSkill;

        CharacterState state = Singleton<BattleManager>.instance.factory.stateData.GetSkillData(activeSkill.mainStateName);
        time.time = state.time;
    }

    private void Update()
    {
        // The scaling timer advances before the shine update reads its t.
        scalingTime.UpdateTimer();
        UpdateShineSword2();

        time.UpdateTimer();

        // Both end routines run on every frame while time is finished; EndShineSword2 clears
        // isShining on its first pass, so its restore happens only once per shine.
        if (time.isFinished)
        {
            EndRollingSword();
            EndShineSword2();
        }
    }

    private void OnDisable()
    {
        // Cancels a pending second titan punch; if the shared timer was still running, the weapon
        // is restored here because Update no longer runs while disabled.
        Stop();

        if (!time.isFinished)
        {
            EndRollingSword();
            EndShineSword2();
        }
    }

    private void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        // Uses from a dead character are ignored.
        if (obj.isDead)
        {
            return;
        }

        UseSkill(obj, axis);
    }


    private void UseSkill(CharacterBehavior obj, Vector2 axis)
    {
        // Faces the user toward the horizontal input; an x of zero keeps the current facing.
        if (axis.x < 0)
        {
            obj.motor.TurnLeft();
        }
        else if (axis.x > 0)
        {
            obj.motor.TurnRight();
        }

        // Every routine is called on each use; those whose flag is off return early.
        DragonBreath(obj, axis);
        MirageSword(obj, axis);
        StartTitanFistCoroutine(obj, axis);
        NewTitanFist(obj, axis);

        StartShineSword(obj, axis);
        StartShineSword2(obj, axis);

        StartRollingSword(obj, axis);

        StartKnightSkill(obj, axis);
    }

    private void StartRollingSword(CharacterBehavior obj, Vector2 axis)
    {
        if (!rollingSword)
        {
            return;
        }

        // Marks the swing as rolling and restarts the shared timer; the rolling flag is cleared
        // when that timer finishes.
        activeSkill.characterBehavior.battleWeapon.swing.isRolling = true;
        time.StartTimer();
    }
    private void EndRollingSword()
    {
        if (!rollingSword)
        {
            return;
        }

        activeSkill.characterBehavior.battleWeapon.swing.isRolling = false;
    }

    private void EndShineSword2()
    {
        if (!shineSword2)
        {
            return;
        }

        // Without an active shine there are no saved sprites to put back.
        if (!isShining)
        {
            return;
        }

        activeSkill.characterBehavior.characterSprite.weaponSprite = beforeWeaponSprite;
        activeSkill.characterBehavior.battleWeapon.sprite.SetSprite(beforeBattleWeaponSprite);

        // Scale is reset only when scaling was used, since otherwise it was never changed.
        if (scalingTime.time != 0.0f)
        {
            activeSkill.characterBehavior.battleWeapon.transform.localScale = Vector3.one;
        }

        // Zeroing the offset undoes the rotation applied during the shine.
        activeSkill.characterBehavior.battleWeapon.swing.offset = 0.0f;

        // Finishing both timers leaves rotateTime finished, which the next shine's scaling branch
        // checks before it starts rotating.
        scalingTime.Finish();
        rotateTime.Finish();

        // Clearing isShining makes later calls return early; the end effect then plays and the
        // shooter fires.
        isShining = false;
        shinigEffect.StartEffect();
        shiningShooter.Shoot();
    }

    private void UpdateShineSword2()
    {
        if (!shineSword2)
        {
            return;
        }

        if (!isShining)
        {
            return;
        }

        // Scale eases from 0 to 1 over scalingTime, so a t of 0 gives zero scale and a t of 1
        // gives full size, with the chosen ease shaping the values in between; once scaling is
        // finished, rotation is started exactly once.
        if (scalingTime.time != 0.0f)
        {
            float t = Easer.Ease(scalingEaseType, 0.0f, 1.0f, scalingTime.t);
            activeSkill.characterBehavior.battleWeapon.transform.localScale = new Vector3(t, t, 1.0f);

            if (!isRotateStart && rotateTime.isFinished && scalingTime.isFinished)
            {
                rotateTime.StartTimer();
                isRotateStart = true;
            }
        }

        // The offset is rewritten every frame while isRotateStart is set, until EndShineSword2
        // resets it to zero.
        if (isRotateStart)
        {
            rotateTime.UpdateTimer();
            activeSkill.characterBehavior.battleWeapon.swing.offset = Easer.Ease(rotateEaseType, 0.0f, -90.0f, rotateTime.t);
        }
    }

    private void StartShineSword2(CharacterBehavior obj, Vector2 axis)
    {
        if (!shineSword2)
        {
            return;
        }

        // A second use while shining is ignored, so the saved originals are not replaced by the
        // shine sprite.
        if (isShining)
        {
            return;
        }

        //이때 다른 값이 들어 가지 않았으니 이때 다른 값을 넣는다.
        beforeWeaponSprite = activeSkill.characterBehavior.characterSprite.weaponSprite;
        beforeBattleWeaponSprite = activeSkill.characterBehavior.battleWeapon.sprite.spriteId;

        activeSkill.characterBehavior.characterSprite.weaponSprite = "shinesword2";
        activeSkill.characterBehavior.battleWeapon.sprite.SetSprite("shinesword2");
        isShining = true;

        // Cleared so that a new shine with scaling starts rotating only after its own scaling
        // finishes.
        isRotateStart = false;

        // without scaling, start rotating right away
        if (scalingTime.time != 0.0f)
        {
            // The weapon starts at zero scale and grows back to full size in UpdateShineSword2.
            activeSkill.characterBehavior.battleWeapon.transform.localScale = Vector3.zero;
            scalingTime.StartTimer();
        }
        else
        {
            rotateTime.StartTimer();
            isRotateStart = true;
        }

        activeSkill.characterBehavior.battleWeapon.swing.offset = 0.0f;

        // The shared timer bounds the whole shine; when it finishes, the weapon is restored.
        time.StartTimer();
    }

    private void StartShineSword(CharacterBehavior obj, Vector2 axis)
    {
        if (!this.shineSword)
        {
            return;
        }

        SpawnObject spawn = Singleton<SpawnManager>.instance.Spawn("ShineSword");
        ShineSword shineSword = spawn.GetComponent<ShineSword>();
        // The direction is the opposite of the input sign: negative x gives Right and positive x
        // gives Left, while zero keeps the pooled object's previous value.
        if (axis.x < 0)
        {
            shineSword.direction = Direction.Right;
        }
        else if (axis.x > 0)
        {
            shineSword.direction = Direction.Left;
        }
        shineSword.characterBehavior = obj;
        shineSword.projectile.shooter = obj.transform;
        shineSword.StartShineSword(obj.transform.position);
    }

    void Stop()
    {
        if (titanFistCoroutine != null)
        {
            StopCoroutine(titanFistCoroutine);
            titanFistCoroutine = null;
        }
    }

    void StartTitanFistCoroutine(CharacterBehavior obj, Vector2 axis)
    {
        // Cancels any earlier run, so a quick reuse does not leave an older second punch pending.
        Stop();
        // Started on every use; when titanFist is off, both calls to TitanFist return early and
        // nothing spawns.
        titanFistCoroutine = TitanFistCoroutine(obj, axis);
        StartCoroutine(titanFistCoroutine);
    }

    IEnumerator TitanFistCoroutine(CharacterBehavior obj, Vector2 axis)
    {
        Vector3 first = Vector3.zero;
        Vector3 second = Vector3.zero;
        // With negative input the first punch gets (1,0), which TitanFist turns into Left, and the
        // second gets (-1,0), which becomes Right; any other input swaps them, and the punches are
        // 0.35 s apart.
        if (axis.x < 0)
        {
            first = new Vector2(1, 0);
            second = new Vector2(-1, 0);
        }
        else
        {
            second = new Vector2(1, 0);
            first = new Vector2(-1, 0);
        }
        TitanFist(obj, first);
        yield return new WaitForSeconds(0.35f);
        TitanFist(obj, second);
    }

    private void TitanFist(CharacterBehavior obj, Vector2 axis)
    {
        if (!this.titanFist)
        {
            return;
        }

        SpawnObject spawn = Singleton<SpawnManager>.instance.Spawn("TitanFist");
        TitanFist titanFist = spawn.GetComponent<TitanFist>();
        if (axis.x < 0)
        {
            titanFist.direction = Direction.Right;
        }
        else if (axis.x > 0)
        {
            titanFist.direction = Direction.Left;
        }
        titanFist.characterBehavior = obj;
        titanFist.projectile.shooter = obj.transform;
        titanFist.StartTitanFist();
    }

    private void NewTitanFist(CharacterBehavior obj, Vector2 axis)
    {
        if (!newTitanFist)
        {
            return;
        }

        SpawnObject spawn = Singleton<SpawnManager>.instance.Spawn("TitanFist");
        NewTitanFist titanFist = spawn.GetComponent<NewTitanFist>();
        // The state comes from BattleManager's stateData under the fixed key titanfist, not from
        // mainStateName.
        titanFist.projectile.state = Singleton<BattleManager>.instance.stateData.GetSkillData("titanfist");
        titanFist.groundPound = titanFistGroundPound;
        titanFist.rock = titanFistRock;
        titanFist.characterBehavior = obj;
        titanFist.projectile.shooter = obj.transform;
        titanFist.StartTitanFist();
    }

    private void DragonBreath(CharacterBehavior obj, Vector2 axis)
    {
        if (!this.dragonBreath)
        {
            return;
        }

        SpawnObject spawn = Singleton<SpawnManager>.instance.Spawn("Dragon");
        DragonBreath dragonBreath = spawn.GetComponent<DragonBreath>();
        // Placed at local x -3 before StartDragon, which then sets the position again from its own
        // direction.
        dragonBreath.transform.localPosition = new Vector3(-3, 0, 0);

        //여기서 방향을 정하는데, 왼쪽이냐 오른쪽이냐를 정해주면 됨.
        if (obj.motor.direction == Direction.Left)
        {
            dragonBreath.direction = Direction.Right;
        }
        else
        {
            dragonBreath.direction = Direction.Left;
        }
        // up set to false selects the horizontal entry path in DragonBreath, so x is not used
        // there.
        dragonBreath.up = false;
        dragonBreath.x = 0.0f;

        // Both shooters take the user's motor and transform, whichever of them ends up firing.
        dragonBreath.projectileShooter.motor = obj.motor;
        dragonBreath.projectileShooter.shooter = obj.transform;
        dragonBreath.projectileShooter2.motor = obj.motor;
        dragonBreath.projectileShooter2.shooter = obj.transform;
        dragonBreath.stateEffect.characterBehavior = obj;
        dragonBreath.StartDragon();
    }

    private void MirageSword(CharacterBehavior obj, Vector2 axis)
    {
        if (!mirageSword)
        {
            return;
        }

        SpawnObject spawn = Singleton<SpawnManager>.instance.Spawn("MirageSword");
        mirage = spawn.GetComponent<MirageSword>();
        CharacterState state = Singleton<BattleManager>.instance.factory.stateData.GetSkillData(activeSkill.mainStateName);

        // The mirage copies the user's facing and position, runs for the skill state's time, then
        // calls EndMirageSword.
        mirage.characterBehavior.motor.direction = obj.motor.direction;
        mirage.transform.position = obj.transform.position;
        float time = state.time;
        mirage.StartMirageSword(time, EndMirageSword);
    }

    void EndMirageSword()
    {
        // Reads the mirage field, so it fires from the most recently spawned mirage.
        mirageShooter.transform.position = mirage.transform.position;
        mirageShooter.Shoot();
    }

    private void StartKnightSkill(CharacterBehavior obj, Vector2 axis)
    {
        if (!knightSkill)
        {
            return;
        }

        SpawnObject spawn = Singleton<SpawnManager>.instance.Spawn("KnightSkill");
        KnightMove knightMove = spawn.GetComponent<KnightMove>();

        // For mainStateName "knight" with auto charge and charge power 2, the keys become
        // "knight_character_level_2" and "knight_level_2", and bounce becomes bounce plus 2;
        // without auto charge they are "knight_character" and "knight".
        string characterStateName = activeSkill.mainStateName + "_character";
        // The character state is read from PlayerManager's state data, unlike the other routines
        // here.
        CharacterState state = Singleton<PlayerManager>.instance.stateData.GetSkillData(characterStateName);
        string projectileShooterSetValueStateName = activeSkill.mainStateName;

        if (activeSkill.autoCharge)
        {
            knightMove.bounce = bounce + activeSkill.chargePower;
            state = Singleton<PlayerManager>.instance.stateData.GetSkillData(characterStateName + "_level_" + activeSkill.chargePower);
            projectileShooterSetValueStateName = activeSkill.mainStateName + "_level_" + activeSkill.chargePower;
        }
        else
        {
            knightMove.bounce = bounce;
        }

        knightMove.characterBehavior.state.Set(state);
        knightMove.characterBehavior.motor.direction = obj.motor.direction;

        // The start x is -1 when the knight faces right and 11 when it faces left; the knight
        // starts at the user's height with z at -7.
        float startX = -1;
        if (knightMove.characterBehavior.motor.direction == Direction.Left)
        {
            startX = 11;
        }
        knightMove.transform.position = new Vector3(startX, obj.motor.transform.position.y, -7.0f);
        knightMove.animationName = animationName;
        knightMove.StartMove(obj, projectileShooterSetValueStateName);
        // The charge is reset only after its power has been read above.
        activeSkill.ResetCharge();
    }
}
