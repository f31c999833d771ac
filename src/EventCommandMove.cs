/*
 * Drives a character through a move route one entry at a time. Start resets the index and resolves
 * the target through EventManager. Update then waits out any Wait entry and any step still in
 * progress before OnMove runs the current entry and advances commandIndex. The moveFrequency Timer
 * puts a pause between entries when the character's moveFrequency is nonzero, and an open menu
 * stalls progress without using up entries. The command ends when the index passes the last entry,
 * or in Start when the route is missing or empty or no target is found.
 */
using UnityEngine;

[System.Serializable()]
public class EventCommandMove : EventCommandWait
{
    /// <summary>
    /// Character the route acts on. It is resolved from targetType and the owning eventObject, and
    /// Start looks it up again if it is still null.
    /// </summary>
    public TileMapCharacterController target;
    /// <summary>
    /// Kept so Start can repeat the lookup when SetTarget returned null earlier.
    /// </summary>
    public int targetType;
    public MoveRoute route;
    /// <summary>
    /// Position of the next route entry. Each OnMove call that gets past the menu and frequency
    /// checks runs exactly one entry and increments it.
    /// </summary>
    public int commandIndex = 0;


    /// <summary>
    /// Pause between route entries. OnMove restarts it after each entry when the character's
    /// moveFrequency is nonzero, and runs no entry while it has not finished.
    /// </summary>
    public Timer moveFrequency;

    /// <summary>
    /// The timer is created here, so an instance made through this constructor has one before
    /// OnMove reads it.
    /// </summary>
    public EventCommandMove() {
        moveFrequency = new Timer();
    }

    /// <summary>
    /// The first int parameter selects the target character, and the route is taken directly from
    /// the data.
    /// </summary>
    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        SetTarget(data.intParameters[0]);

        route = data.move_route;
    }

    /// <summary>
    /// The type is stored even when the lookup returns null, so Start can try again with the same
    /// value.
    /// </summary>
    public void SetTarget(int targetType)
    {
        this.targetType = targetType;
        target = Singleton<EventManager>.instance.GetCharacter(targetType, eventObject);
    }

    public void SetMoveRoute(MoveRoute route) {
        this.route = route;
    }

    /// <summary>
    /// Sets the target before the route, in the same order as SetCommandData.
    /// </summary>
    public void SetMoveRoute(MoveRoute route, int targetType)
    {
        SetTarget(targetType);
        this.route = route;
    }

    public override void Start()
    {
        isEnded = false;
        // Resetting the index means a reused command replays its route from the first entry.
        commandIndex = 0;

        if (null == target) {
            SetTarget(targetType);
        }

        // A missing or empty route, or a target that still cannot be found, ends the command
        // immediately. Otherwise it keeps running until Update walks past the last entry.
        if (route == null || route.list.Count <= 0 || target == null)
        {
            isEnded = true;
        }
    }

    public override void Update()
    {
        if (isEnded || target == null)
            return;

        // A Wait entry sets waitTimer. While it is positive it drops by the frame time and no
        // entry runs. Clamping it at zero lets the following frame continue with the route.
        if (waitTimer > 0)
        {
            waitTimer -= Time.deltaTime * 1f;
            if (waitTimer <= 0)
            {
                waitTimer = 0;
            }

            return;
        }

        // New entries run only once the character has finished its current step, so each move
        // entry completes before the next one is read.
        if (target.isMoving == false)
        {
            // The index only reaches Count after the last entry has run, and this is the only
            // place the route finishes.
            if (commandIndex >= route.list.Count)
            {
                isEnded = true;

                return;
            }

            OnMove();
        }
    }

    private void OnMove()
    {
        // While any menu is open nothing runs and commandIndex does not move, so the same entry is
        // tried again on a later frame.
        if (Singleton<UIManager>.instance.isAnyActiveMenu)
        {
            return;
        }

        // While the frequency timer has not finished, no entry runs. If the timer's value exceeds
        // the character's current moveFrequency, for example after a lowered frequency, the timer
        // is restarted with that frequency as its time.
        if (moveFrequency.isFinished == false)
        {
            if (moveFrequency.timer > target.moveFrequency)
            {
                moveFrequency.time = target.moveFrequency;
                moveFrequency.StartTimer();
            }
            moveFrequency.UpdateTimer();
            return;
        }

        // The checks in Update guarantee that commandIndex is below route.list.Count here.
        MoveCommand moveCommand = route.list[commandIndex];
        switch (moveCommand.code)
        {
            case MoveCommand.Code.MoveDown:
                {
                    target.MoveDown();
                    break;
                }
            case MoveCommand.Code.MoveLeft:
                {
                    target.MoveLeft();
                    break;
                }
            case MoveCommand.Code.MoveRight:
                {
                    target.MoveRight();
                    break;
                }
            case MoveCommand.Code.MoveUp:
                {
                    target.MoveUp();
                    break;
                }
            case MoveCommand.Code.MoveLowerLeft:
                {
                    break;
                }
            case MoveCommand.Code.MoveLowerRight:
                {
                    break;
                }
            case MoveCommand.Code.MoveUpperLeft:
                {
                    break;
                }
            case MoveCommand.Code.MoveUpperRight:
                {
                    break;
                }
            case MoveCommand.Code.MoveAtRandom:
                {
                    // With int arguments Random.Range excludes the upper bound, so 0 to 3 picks
                    // up, down, left or right with equal chance.
                    int random = Random.Range(0, 4);

                    switch (random)
                    {
                        case 0:
                            target.MoveUp();
                            break;
                        case 1:
                            target.MoveDown();
                            break;
                        case 2:
                            target.MoveLeft();
                            break;
                        case 3:
                            target.MoveRight();
                            break;
                    }

                    break;
                }
            case MoveCommand.Code.MoveTowardPlayer:
                {
                    // On the same tile nothing moves. Otherwise each differing axis issues a move
                    // in the same call. For example, a target at (5,2) and the player at (3,4)
                    // calls MoveLeft and then MoveUp, because a larger y means the player is above
                    // and MoveDown lowers y.
                    var player = Singleton<EventManager>.instance.player.controller;

                    if (target.x == player.x && target.y == player.y)
                    {
                        break;
                    }

                    if (target.x != player.x)
                    {
                        if (target.x > player.x)
                        {
                            target.MoveLeft();
                        }
                        else
                        {
                            target.MoveRight();
                        }
                    }

                    if (target.y != player.y)
                    {
                        if (target.y > player.y)
                        {
                            target.MoveDown();
                        }
                        else
                        {
                            target.MoveUp();
                        }
                    }

                    break;
                }
            case MoveCommand.Code.MoveAwayFromPlayer:
                {
                    // Each axis always issues a move, and equal coordinates fall into the else
                    // branches. For example, target and player both at (3,3) calls MoveRight and
                    // then MoveUp.
                    var player = Singleton<EventManager>.instance.player.controller;

                    if (target.x < player.x)
                    {
                        target.MoveLeft();
                    }
                    else
                    {
                        target.MoveRight();
                    }

                    if (target.y < player.y)
                    {
                        target.MoveDown();
                    }
                    else
                    {
                        target.MoveUp();
                    }

                    break;
                }
            case MoveCommand.Code.StepForward:
                {
                    target.MoveForward();
                    break;
                }
            case MoveCommand.Code.StepBackward:
                {
                    target.MoveBackward();
                    break;
                }
            case MoveCommand.Code.Jump:
                {
                    break;
                }
            case MoveCommand.Code.Wait:
                {
                    // timeInt is in hundredths of a second, so 150 gives 1.5 s. Update counts this
                    // down before the next entry, and commandIndex still advances below.
                    waitTime = (int)moveCommand.timeInt / 100f;
                    waitTimer = waitTime;
                    break;
                }
            case MoveCommand.Code.TurnDown:
                {
                    target.TurnDown();
                    break;
                }
            case MoveCommand.Code.TurnLeft:
                {
                    target.TurnLeft();
                    break;
                }
            case MoveCommand.Code.TurnRight:
                {
                    target.TurnRight();
                    break;
                }
            case MoveCommand.Code.TurnUp:
                {
                    target.TurnUp();
                    break;
                }
            case MoveCommand.Code.TurnRight90:
                {
                    target.TurnRight90();
                    break;
                }
            case MoveCommand.Code.TurnLeft90:
                {
                    target.TurnLeft90();
                    break;
                }
            case MoveCommand.Code.Turn180:
                {
                    target.Turn180();
                    break;
                }
            case MoveCommand.Code.TurnRightOrLeft:
                {
                    // Random.Range(0, 2) yields only 0 or 1, giving an even choice between the two
                    // 90-degree turns.
                    int random = Random.Range(0, 2);

                    switch (random)
                    {
                        case 0:
                            target.TurnRight90();
                            break;
                        case 1:
                            target.TurnLeft90();
                            break;
                    }
                    break;
                }
            case MoveCommand.Code.TurnAtRondom:
                {
                    // Same draw as MoveAtRandom, but it only changes facing and does not move the
                    // character.
                    int random = Random.Range(0, 4);

                    switch (random)
                    {
                        case 0:
                            target.TurnUp();
                            break;
                        case 1:
                            target.TurnDown();
                            break;
                        case 2:
                            target.TurnLeft();
                            break;
                        case 3:
                            target.TurnRight();
                            break;
                    }
                    break;
                }
            case MoveCommand.Code.TurnTowardPlayer:
                {
                    // When both axes differ, the y turn runs second and decides the final facing.
                    // For example, with the player up and to the left, the target turns left and
                    // then up. On the same tile nothing turns.
                    var character = Singleton<EventManager>.instance.player.controller;

                    if (target.x != character.x)
                    {
                        if (target.x > character.x)
                        {
                            target.TurnLeft();
                        }
                        else
                        {
                            target.TurnRight();
                        }
                    }

                    if (target.y != character.y)
                    {
                        if (target.y > character.y)
                        {
                            target.TurnDown();
                        }
                        else
                        {
                            target.TurnUp();
                        }
                    }

                    break;
                }
            case MoveCommand.Code.TurnAwayFromPlayer:
                {
                    // This mirrors TurnTowardPlayer. With the player down and to the left, the
                    // target turns right and then up, so the y axis again decides the final
                    // facing.
                    var character = Singleton<EventManager>.instance.player.controller;

                    if (target.x != character.x)
                    {
                        if (target.x > character.x)
                        {
                            target.TurnRight();
                        }
                        else
                        {
                            target.TurnLeft();
                        }
                    }

                    if (target.y != character.y)
                    {
                        if (target.y > character.y)
                        {
                            target.TurnUp();
                        }
                        else
                        {
                            target.TurnDown();
                        }
                    }

                    break;
                }
            case MoveCommand.Code.SwitchON:
                {
                    // This writes to the local variables in GameManager's game data, not to the
                    // owning event's localVariables that EventCommandSwitch uses.
                    Singleton<GameManager>.instance.gameData.localVariables.SetSwitch(true, moveCommand.index);
                    break;
                }
            case MoveCommand.Code.SwitchOFF:
                {
                    Singleton<GameManager>.instance.gameData.localVariables.SetSwitch(false, moveCommand.index);
                    break;
                }
            case MoveCommand.Code.ChangeSpeed:
                {
					target.SetSpeed(moveCommand.speed);
                    break;
                }
            case MoveCommand.Code.ChangeFrequency:
                {
					target.SetFrequency(moveCommand.frequency);
                    break;
                }
            case MoveCommand.Code.WalkingAnimationON:
                {
					target.sprite.SetWalkingAnimation(true);
                    break;
                }
            case MoveCommand.Code.WalkingAnimationOFF:
                {
					target.sprite.SetWalkingAnimation(false);
                    break;
                }
            case MoveCommand.Code.SteppingAnimationON:
                {
					target.sprite.SetSteppingAnimation(true);
                    break;
                }
            case MoveCommand.Code.SteppingAnimationOFF:
                {
					target.sprite.SetSteppingAnimation(false);
                    break;
                }
            case MoveCommand.Code.DirectionFixON:
                {
                    target.directionFix = true;
                    break;
                }
            case MoveCommand.Code.DirectionFixOFF:
                {
                    target.directionFix = false;
                    break;
                }
            case MoveCommand.Code.ThroughON:
                {
                    target.through = true;
                    break;
                }
            case MoveCommand.Code.ThroughOFF:
                {
                    target.through = false;
                    break;
                }
            case MoveCommand.Code.TransparentON:
                {
                    // Transparency is expressed by hiding the sprite. TransparentOFF shows it
                    // again.
                    target.sprite.isVisible = false;
                    break;
                }
            case MoveCommand.Code.TransparentOFF:
                {
                    target.sprite.isVisible = true;
                    break;
                }
            case MoveCommand.Code.ChangeGraphic:
                {
                    break;
                }
            case MoveCommand.Code.ChangeOpacity:
                {
                    break;
                }
            case MoveCommand.Code.ChangeBlending:
                {
                    break;
                }
            case MoveCommand.Code.PlaySound:
                {
                    // An empty sound name skips playback. Otherwise the entry's own volume and
                    // pitch go straight to MasterAudio.
                    if (string.Empty == moveCommand.sound)
                    {
                        break;
                    }

                    string name = moveCommand.sound;
                    float volume = moveCommand.volume;
                    float pitch = moveCommand.pitch;
                    DarkTonic.MasterAudio.MasterAudio.PlaySound(name, volume, pitch);

                    break;
                }
            case MoveCommand.Code.Script:
                {
                    break;
                }
        }

        // Every entry that reaches the switch advances the index, including cases with no body and
        // codes with no case, so those entries are stepped over.
        commandIndex++;

        // A zero frequency leaves the timer as it is, so the next entry can run as soon as the
        // character stops moving. A nonzero frequency starts the pause that OnMove waits out
        // before the next entry.
        if (target.moveFrequency != 0f)
        {
            moveFrequency.time = target.moveFrequency;
            moveFrequency.StartTimer();
        }
    }
}
