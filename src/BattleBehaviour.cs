/*
 * Runs an enemy's scripted AI as a list of behaviour events, built by the factory's behaviourData
 * for a named behaviour, with index marking the event that receives Start, Update, LateUpdate,
 * Finish and animation callbacks. StartBehaviour(name) must run first, because ChangeBehaviour
 * returns while eventList is null. Each frame Update may force the "fear" or "stun" behaviour.
 * While an event is active it measures distances to the target, walls and ground, and tests the
 * thresholds in eventData, where any match can switch to another named behaviour. It then applies
 * eventData's movement and turning. Events advance through FinishBehaviourEvent or jump with Loop,
 * and the list wraps to zero with counters reset.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Linq;

public class BattleBehaviour : MonoBehaviour
{
    /// <summary>
    /// False only between StartBehaviourEvent(float) and FinishBehaviourEvent, and Update's trigger
    /// checks and LateUpdate run only while it is false.
    /// </summary>
    public bool isFinishedBehaviourEvent { get; private set; }

    public CharacterBehavior target;

    public CharacterBehavior behavior;

    /// <summary>
    /// Condition thresholds and target behaviour names read by the trigger methods, where an empty
    /// name disables that trigger; in this class it is only cleared, by FinishBehaviour.
    /// </summary>
    public BattleBehaviourData.Data eventData;

    /// <summary>
    /// Data for the name given to StartBehaviour; ChangeBehaviour does not reload it.
    /// </summary>
    public List<BattleBehaviourData.Data> dataList;

    public List<BattleBehaviourData.Event> eventList;

    /// <summary>
    /// Position of the running event in eventList, reset to 0 by every StartBehaviour or
    /// ChangeBehaviour.
    /// </summary>
    public int index;

    public float angle;

    public float radian;

    public Vector2 axis;

    public Timer timer;

    public Timer behaviourTimer;

    public bool behaviourFlag;

    public Vector3 fromPosition;

    public Vector3 toPosition;

    public Vector3 currentPosition;

    public Vector3 randomPosition;

    public Vector3 offsetPosition;

    public float startRotation;

    public Timer delay;

    /// <summary>
    /// Counts Loop calls and is zeroed when the list wraps or the behaviour changes, so events can
    /// bound how often they repeat.
    /// </summary>
    public int loopCounter;

    /// <summary>
    /// Attacks landed by this character since the last counter reset, compared with eventData.hit.
    /// </summary>
    public int hitCounter;

    public float distance;

    public float horizontalDistance;

    public float leftWallDistance;

    public float rightWallDistance;

    public float wallNearDistance;

    public float heightDistance;

    public float groundHeightDistance;

    public string currentBehavior;

    public string currentBehaviorEvent;

    public string behaviourType = string.Empty;

    /// <summary>
    /// Gets each name passed to StartBehaviour, but not names reached through ChangeBehaviour.
    /// </summary>
    public List<string> behaviourHistory;

    /// <summary>
    /// Four integer slots created in Awake and zeroed by ResetVariables; the count never changes
    /// here.
    /// </summary>
    public List<int> variables;

    public Vector3 startPosition;

    public Vector3 endPosition;

    /// <summary>
    /// Non-damage-over-time hits taken since the last counter reset, compared with
    /// eventData.onDamageHit.
    /// </summary>
    public int onDamageHitCounter;

    public BattleSpawnShadow spawnShadow;

    /// <summary>
    /// Fallback used by ChangeBehaviour when it gets an empty or null name.
    /// </summary>
    public string defaultBehavior { get; private set; }

    public float healthValue
    {
        get
        {
            return behavior.state.healthValue;
        }
    }

    public bool isLastEnemy
    {
        get
        {
            // True only when exactly one enemy remains.
            return BattleManager.enemysCount == 1;
        }
    }

    private void Awake()
    {
        // Motor and character callbacks funnel into the same trigger methods Update uses, so they
        // can change behaviour outside the frame loop.
        behavior.motor.OnGround += new Action(HandleOnGround);
        behavior.OnDamage += new Action<BattleManager.AttackInfo>(HandleOnDamage);
        behavior.OnAttack += new Action<BattleManager.AttackInfo>(HandleOnAttack);
        behavior.OnHitWall += new Action(HandleOnHitWall);
        // Starts finished so that nothing runs in Update or LateUpdate until an event calls
        // StartBehaviourEvent(float).
        isFinishedBehaviourEvent = true;
        variables = new List<int>();
        variables.Add(0);
        variables.Add(0);
        variables.Add(0);
        variables.Add(0);
    }

    private void Start()
    {
        ResetVariables();
    }

    private void HandleOnAttack(BattleManager.AttackInfo obj)
    {
        hitCounter++;
        // A hit value of 0 triggers on every attack. With hit 3, the first two attacks pass, and
        // the third and each later one trigger until the counter is reset.
        if (eventData.hit == 0)
        {
            OnHit();
            return;
        }

        if (hitCounter >= eventData.hit)
        {
            OnHit();
        }
    }

    private void HandleOnDamage(BattleManager.AttackInfo obj)
    {
        // Damage-over-time ticks are neither counted nor allowed to trigger onDamage.
        if (obj.damageType == BattleManager.DamageType.DamageOverTime)
        {
            return;
        }

        OnDamage();
    }

    private void HandleOnGround()
    {
        OnGround();
    }

    private void HandleOnHitWall()
    {
        OnHitWall();
    }

    private void OnHit()
    {
        if (eventData.onHit != string.Empty)
        {
            ChangeBehaviour(eventData.onHit);
        }
    }

    private void OnTargetJump()
    {
        if (eventData.onTargetJump != string.Empty)
        {
            ChangeBehaviour(eventData.onTargetJump);
        }
    }

    private void OnTargetNear()
    {
        if (eventData.onTargetNear != string.Empty)
        {
            ChangeBehaviour(eventData.onTargetNear);
        }
    }

    private void OnTargetFar()
    {
        if (eventData.onTargetFar != string.Empty)
        {
            ChangeBehaviour(eventData.onTargetFar);
        }
    }

    private void OnTargetHorizontalNear()
    {
        if (eventData.onTargetHorizontalNear != string.Empty)
        {
            ChangeBehaviour(eventData.onTargetHorizontalNear);
        }
    }

    private void OnTargetHorizontalFar()
    {
        if (eventData.onTargetHorizontalFar != string.Empty)
        {
            ChangeBehaviour(eventData.onTargetHorizontalFar);
        }
    }

    private void OnTargetHeightNear()
    {
        if (eventData.onTargetHeightNear != string.Empty)
        {
            ChangeBehaviour(eventData.onTargetHeightNear);
        }
    }

    private void OnTargetHeightFar()
    {
        if (eventData.onTargetHeightFar != string.Empty)
        {
            ChangeBehaviour(eventData.onTargetHeightFar);
        }
    }

    private void OnGroundHeightNear()
    {
        if (eventData.onGroundHeightNear != string.Empty)
        {
            ChangeBehaviour(eventData.onGroundHeightNear);
        }
    }

    private void OnGroundHeightFar()
    {
        if (eventData.onGroundHeightFar != string.Empty)
        {
            ChangeBehaviour(eventData.onGroundHeightFar);
        }
    }

    private void OnGround()
    {
        if (eventData.onGround != string.Empty)
        {
            ChangeBehaviour(eventData.onGround);
        }
    }

    private void OnDamage()
    {
        // Counted before the name check, so hits are tallied even while this event has no onDamage
        // target.
        onDamageHitCounter++;
        if (eventData.onDamage != string.Empty)
        {
            // Example with onDamageHit 3: the first two hits return here and the third switches. A
            // value of 0 disables this gate.
            if (eventData.onDamageHit != 0 && onDamageHitCounter < eventData.onDamageHit)
            {
                return;
            }

            // Switches only once health has fallen to or below the threshold, and a threshold of 0
            // disables this gate.
            if (eventData.onDamageHealthValue != 0f && healthValue > eventData.onDamageHealthValue)
            {
                return;
            }

            ChangeBehaviour(eventData.onDamage);
        }
    }

    private void OnRandom()
    {
        if (eventData.onRandom != string.Empty)
        {
            ChangeBehaviour(eventData.onRandom);
        }
    }

    private void OnHitWall()
    {
        if (eventData.onHitWall != string.Empty)
        {
            ChangeBehaviour(eventData.onHitWall);
        }

        // This read happens after ChangeBehaviour has run, so it sees whatever eventData is
        // current then, and the turn can follow a behaviour change.
        if (eventData.wallTurnBack)
        {
            behavior.motor.TurnBack();
        }
    }

    private void OnWallNear()
    {
        if (eventData.onWallNear != string.Empty)
        {
            ChangeBehaviour(eventData.onWallNear);
        }
    }

    private void OnChampion()
    {
        // isChampion is used for champions and notChampion for all other enemies. This is called
        // for every enemy.
        if (behavior.state.champion && eventData.isChampion != string.Empty)
        {
            ChangeBehaviour(eventData.isChampion);
        }
        else if (!behavior.state.champion && eventData.notChampion != string.Empty)
        {
            ChangeBehaviour(eventData.notChampion);
        }
    }

    private void OnEnemyCount()
    {
        if (eventData.onEnemyCount != string.Empty)
        {
            ChangeBehaviour(eventData.onEnemyCount);
        }
    }

    private void OnLevel()
    {
        if (eventData.onLevel != string.Empty)
        {
            ChangeBehaviour(eventData.onLevel);
        }
    }

    private void OnLessHealth()
    {
        if (eventData.onLessHealth != string.Empty)
        {
            ChangeBehaviour(eventData.onLessHealth);
        }
    }

    private void OnGreaterHealth()
    {
        if (eventData.onGreaterHealth != string.Empty)
        {
            ChangeBehaviour(eventData.onGreaterHealth);
        }
    }

    private void Update()
    {
        // Bosses and fearless characters ignore fear, and a running event whose name contains
        // "spawn" is never interrupted.
        bool flag = !this.behavior.state.boss && this.behavior.isFear && !this.behavior.state.isFearless;
        if (flag && this.currentBehaviorEvent != "fear" && !this.currentBehaviorEvent.Contains("spawn"))
        {
            this.ChangeBehaviour("fear");
        }

        bool flag2 = !this.behavior.isFear;
        // Once fear ends, control returns to the behaviour named "default", not to the one that
        // was running before.
        if (flag2 && this.currentBehaviorEvent == "fear")
        {
            this.ChangeBehaviour("default");
        }

        // A total stun resist of 1 or more blocks the forced stun behaviour.
        bool flag3 = !this.behavior.state.boss && this.behavior.isStun && this.behavior.state.totalStunResist < 1f;
        if (flag3 && this.currentBehaviorEvent != "stun" && !this.currentBehaviorEvent.Contains("spawn"))
        {
            this.ChangeBehaviour("stun");
        }

        bool flag4 = !this.behavior.isStun;
        if (flag4 && this.currentBehaviorEvent == "stun")
        {
            this.ChangeBehaviour("default");
        }

        // The fear and stun checks above run even when no event is active, but nothing below this
        // point does.
        if (isFinishedBehaviourEvent)
        {
            return;
        }

        if (eventData != null)
        {
            distance = Vector3.Distance(transform.position, target.transform.position);
            leftWallDistance = transform.position.x - BattleManager.fieldLeftSide.x;
            rightWallDistance = BattleManager.fieldRightSide.x - transform.position.x;
            // Example with the character at x 2 and field edges at -5 and 5: left is 7, right is
            // 3, and nearest is 3.
            wallNearDistance = Mathf.Min(Mathf.Abs(leftWallDistance), Mathf.Abs(rightWallDistance));
            horizontalDistance = target.transform.position.x - transform.position.x;
            horizontalDistance = Mathf.Abs(horizontalDistance);
            heightDistance = target.transform.position.y - transform.position.y;
            heightDistance = Mathf.Abs(heightDistance);
            groundHeightDistance = BattleManager.groundHeight - transform.position.y;
            groundHeightDistance = Mathf.Abs(groundHeightDistance);
            // Runs each frame, so with a matching branch set this re-enters the target behaviour
            // every frame.
            OnChampion();

            if (BattleManager.enemysCountWithoutMinion <= eventData.enemyCount)
            {
                OnEnemyCount();
            }

            if (behavior.state.level >= eventData.level)
            {
                OnLevel();
            }

            // Equal health triggers neither the less nor the greater branch.
            if (healthValue < eventData.healthValue)
            {
                OnLessHealth();
            }

            if (healthValue > eventData.healthValue)
            {
                OnGreaterHealth();
            }

            // Near is tested first, and a distance strictly between nearDistance and farDistance
            // triggers neither.
            if (eventData.nearDistance >= distance)
            {
                OnTargetNear();
            }
            else if (eventData.farDistance <= distance)
            {
                OnTargetFar();
            }

            // The horizontal gap is compared against the same heightNearDistance and
            // heightFarDistance thresholds as the vertical check below.
            if (eventData.heightNearDistance >= horizontalDistance)
            {
                OnTargetHorizontalNear();
            }
            else if (eventData.heightFarDistance <= horizontalDistance)
            {
                OnTargetHorizontalFar();
            }

            if (eventData.heightNearDistance >= heightDistance)
            {
                OnTargetHeightNear();
            }
            else if (eventData.heightFarDistance <= heightDistance)
            {
                OnTargetHeightFar();
            }

            if (eventData.groundHeightNearDistance >= groundHeightDistance)
            {
                OnGroundHeightNear();
            }
            else if (eventData.groundHeightFarDistance <= groundHeightDistance)
            {
                OnGroundHeightFar();
            }

            // The direction of movement picks which wall counts. A stationary character tests
            // whichever wall is nearer.
            if (behavior.motor.moveVelocity.x < 0f)
            {
                if (eventData.wallNearDistance >= leftWallDistance)
                {
                    OnWallNear();
                }
            }
            else if (behavior.motor.moveVelocity.x > 0f)
            {
                if (eventData.wallNearDistance >= rightWallDistance)
                {
                    OnWallNear();
                }
            }
            else if (behavior.motor.moveVelocity.x == 0f && eventData.wallNearDistance >= wallNearDistance)
            {
                OnWallNear();
            }

            // A per-frame chance, so a value of 0.01 at 60 frames per second fires about 0.6 times
            // per second on average; 0 disables it.
            if (eventData.random != 0f && UnityEngine.Random.value <= eventData.random)
            {
                OnRandom();
            }
        }

        // Checked outside the eventData block, so it runs whenever an event is active.
        if (target.motor.isJump)
        {
            OnTargetJump();
        }

        if (eventList == null || eventList[index] == null)
        {
            return;
        }

        // The triggers above may already have changed behaviour, so this can be the first event of
        // the new list.
        eventList[index].Update(this);
        if (eventData != null)
        {
            behavior.motor.glide = eventData.glide;
            bool flag9 = eventData.moveType != "None" || eventData.moveType != string.Empty;
            if (flag9)
            {
                string moveType = eventData.moveType;
                if (moveType != null)
                {
                    switch (moveType)
                    {
                        case "Forward":
                            // The speed rate is set before each move so that the motor uses this
                            // event's speed.
                            behavior.movementSpeedRate = eventData.moveSpeed;
                            behavior.motor.MoveForward();
                            break;
                        case "Backward":
                            behavior.movementSpeedRate = eventData.moveSpeed;
                            behavior.motor.MoveBackward();
                            break;
                        case "TowardTarget":
                            behavior.movementSpeedRate = eventData.moveSpeed;
                            // TowardTarget and AwayTarget first face the character, then reuse
                            // MoveForward.
                            BattleBehaviourEvent.Utility.TurnTowardTarget(this);
                            behavior.motor.MoveForward();
                            break;
                        case "AwayTarget":
                            behavior.movementSpeedRate = eventData.moveSpeed;
                            BattleBehaviourEvent.Utility.TurnAwayFromTarget(this);
                            behavior.motor.MoveForward();
                            break;
                    }
                }
            }

            bool flag10 = eventData.direction != "None";
            if (flag10)
            {
                string direction;
                direction = eventData.direction;
                if (direction != null)
                {
                    switch (direction)
                    {
                        case "TurnLeft":
                            behavior.motor.TurnLeft();
                            break;
                        case "TurnRight":
                            behavior.motor.TurnRight();
                            break;
                        case "TurnTowardTarget":
                            BattleBehaviourEvent.Utility.TurnTowardTarget(this);
                            break;
                        case "TurnAwayFromTarget":
                            BattleBehaviourEvent.Utility.TurnAwayFromTarget(this);
                            break;
                    }
                }
            }
        }
    }

    private void LateUpdate()
    {
        // Unlike Update, this also guards against an empty list.
        if (eventList == null || eventList.Count == 0 || eventList[index] == null)
        {
            return;
        }

        if (isFinishedBehaviourEvent == true)
        {
            return;
        }

        eventList[index].LateUpdate(this);
    }

    private void StartBehaviourEvent()
    {
        if (eventList == null || eventList[index] == null)
        {
            Debug.LogError("Start Behavior Event Error : 不正な Data です");
            return;
        }

        // Starts the event without clearing the finished flag, which only
        // StartBehaviourEvent(float) clears.
        eventList[index].Start(this);
    }

    private void ResetCounter()
    {
        loopCounter = 0;
        onDamageHitCounter = 0;
        hitCounter = 0;
    }

    public void ResetVariables()
    {
        for (int i = 0; i < variables.Count; i++)
        {
            variables[i] = 0;
        }
    }

    public void StartBehaviourEvent(float time)
    {
        // Called by an event to mark itself active and arm the timer for the given number of
        // seconds.
        isFinishedBehaviourEvent = false;
        timer.time = time;
        timer.StartTimer();
    }

    public void FinishBehaviourEvent()
    {
        isFinishedBehaviourEvent = true;

        // Example with three events: from index 2 it wraps to 0 and resets the counters, otherwise
        // it moves to the next index. The new event stays idle until it calls
        // StartBehaviourEvent(float).
        bool loopFlag = index + 1 >= eventList.Count;
        if (loopFlag)
        {
            index = 0;
            ResetCounter();
        }
        else
        {
            index++;
        }

        StartBehaviourEvent();
    }

    public void StartBehaviour(string name)
    {
        defaultBehavior = name;

        // The same name seeds the data list, the history and a freshly built event list.
        dataList = GetBehaviourDataList(defaultBehavior);
        behaviourHistory.Add(name);
        eventList = GetBehaviourEventList(defaultBehavior);

        StartBehaviour();
    }

    private void StartBehaviour()
    {
        index = 0;
        StartBehaviourEvent();
    }

    public void FinishBehaviour()
    {
        // With eventData and eventList null, Update skips its triggers, LateUpdate returns, and
        // ChangeBehaviour does nothing until StartBehaviour runs again.
        eventData = null;

        eventList.Clear();
        eventList = null;
    }

    public void ChangeBehaviour(string name)
    {
        if(eventList == null)
        {
            return;
        }

        // The outgoing event gets Finish before its list is replaced.
        if(eventList[index] != null)
        {
            eventList[index].Finish(this);
        }

        // The null test comes first, so Length is never read on null.
        bool nullFlag = name == null || name == string.Empty || name.Length == 0;
        if (nullFlag)
        {
            name = defaultBehavior;
        }

        currentBehavior = name;
        // Builds a fresh event list. defaultBehavior, dataList and behaviourHistory stay as they
        // were.
        eventList = GetBehaviourEventList(name);
        ResetCounter();
        // Cleared so that no behaviourType carries over into the new behaviour.
        behaviourType = string.Empty;
        StartBehaviour();
    }

    public void Loop(int loopPoint)
    {
        // Unlike FinishBehaviourEvent, this calls Finish on the current event and leaves the
        // finished flag as it is.
        eventList[index].Finish(this);

        index = loopPoint;

        loopCounter++;

        StartBehaviourEvent();
    }

    private List<BattleBehaviourData.Event> GetBehaviourEventList(string name)
    {
        // Each event list is newly created from behaviourData and tied to this component.
        return BattleManager.instance.factory.behaviourData.CreateEventList(name, this);
    }

    private List<BattleBehaviourData.Data> GetBehaviourDataList(string name)
    {
        return BattleManager.instance.factory.behaviourData.GetDataList(name);
    }

    public void AddStateEffect(string name, bool meleeEffect)
    {
        // The character is passed as both the target and the source of the effect.
        BattleManager.AddStateEffect(behavior, name, behavior, meleeEffect);
    }

    public void RemoveStateEffect(string name)
    {
        BattleManager.RemoveStateEffect(behavior, name);
    }

    public void AnimationCompleted(tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip)
    {
        eventList[index].AnimationCompleted(this, caller, currentClip);
    }

    public void AnimationEventTriggered(tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip, int currentFrame)
    {
        // The current event sees the frame first, and then the frame's own eventInfo is parsed.
        eventList[index].AnimationEventTriggered(this, caller, currentClip, currentFrame);
        tk2dSpriteAnimationFrame frame = currentClip.GetFrame(currentFrame);
        AnimationEvent(frame);
    }

    public void UseSkill(string skillName)
    {
        behavior.UseSkill(skillName, Vector2.zero);
    }

    private void AnimationEvent(tk2dSpriteAnimationFrame frame)
    {
        if (frame.eventInfo == string.Empty)
        {
            return;
        }

        // Comma-separated, with the first field as the type: "skill,Slash" uses the skill named
        // Slash, while "skillInt" uses the frame's eventInt. Any other type is ignored.
        string[] eventInfos = frame.eventInfo.Split(',');
        string infoType = eventInfos[0];
        switch (infoType)
        {
            case "skill":
                {
                    string skillName = eventInfos[1];
                    UseSkill(skillName);
                    break;
                }

            case "skillInt":
                {
                    int skillNumber = frame.eventInt;
                    behavior.UseSkill(skillNumber, Vector2.zero);
                    break;
                }
        }
    }
}
