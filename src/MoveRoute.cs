/*
 * Describes scripted movement for a game object as an ordered list of commands. Each MoveCommand
 * carries a code and a loosely typed parameters array; Cast reads that array into typed properties
 * according to the code. MoveRoute.Cast does this for every command in its list, so it must run
 * before those properties are read. The route also carries wait, skippable and repeat flags for
 * whatever plays it.
 */
using System;
using System.Collections.Generic;

// Script to define movement commands
[Serializable]
public class MoveCommand
{
    #region Classes

    // The type of movement
    public enum Code
    {
        None,
        MoveDown,
        MoveLeft,
        MoveRight,
        MoveUp,
        MoveLowerLeft,
        MoveLowerRight,
        MoveUpperLeft,
        MoveUpperRight,
        MoveAtRandom,
        MoveTowardPlayer,
        MoveAwayFromPlayer,
        StepForward,
        StepBackward,
        Jump,
        Wait,
        TurnDown,
        TurnLeft,
        TurnRight,
        TurnUp,
        TurnRight90,
        TurnLeft90,
        Turn180,
        TurnRightOrLeft,
        TurnAtRondom,
        TurnTowardPlayer,
        TurnAwayFromPlayer,
        SwitchON,
        SwitchOFF,
        ChangeSpeed,
        ChangeFrequency,
        WalkingAnimationON,
        WalkingAnimationOFF,
        SteppingAnimationON,
        SteppingAnimationOFF,
        DirectionFixON,
        DirectionFixOFF,
        ThroughON,
        ThroughOFF,
        TransparentON,
        TransparentOFF,
        ChangeGraphic,
        ChangeOpacity,
        ChangeBlending,
        PlaySound,
        Script
    }

    #endregion

    #region Fields

    public Code code;
    /// <summary>
    /// Positions and types depend on code; Cast unboxes with direct casts, so a value boxed as
    /// another type, such as a long where an int is read, or a too-short array throws.
    /// </summary>
    public object[] parameters;
    /// <summary>
    /// Also written by Cast for Wait, holding the raw count before it is scaled into time.
    /// </summary>
    public float timeInt;

    #endregion

    #region Properties

    public string script { get; private set; }

    public int index { get; private set; }

    public float time { get; private set; }

    public int speed { get; private set; }

    public int frequency { get; private set; }

    public int opacity { get; private set; }

    public int blendType { get; private set; }

    public string sprite { get; private set; }

    public string sound { get; private set; }

    public float volume { get; private set; }

    public float pitch { get; private set; }

    public Position2D jump { get; private set; }

    #endregion

    #region Public Methods

    // Cast the movement command parameters
    public void Cast()
    {
        // Codes without a case, such as the move and turn codes, read no parameters and leave
        // every property at its default.
        switch (code)
        {
            case Code.Jump:
                jump = new Position2D((int)parameters[0], (int)parameters[1]);
                break;

            case Code.Wait:
                timeInt = (int)parameters[0];
                // Example: a parameter of 150 gives timeInt 150 and time 1.5, so the parameter is
                // in hundredths.
                time = timeInt / 100.0f;
                break;

            case Code.SwitchON:
            case Code.SwitchOFF:
                index = (int)parameters[0];
                break;

            case Code.ChangeSpeed:
                speed = (int)parameters[0];
                break;

            case Code.ChangeFrequency:
                frequency = (int)parameters[0];
                break;

            case Code.ChangeGraphic:
                sprite = (string)parameters[0];
                index = (int)parameters[1];
                break;

            case Code.ChangeOpacity:
                // Reads the second parameter; the first is not used by this case, nor by
                // ChangeBlending below.
                opacity = (int)parameters[1];
                break;

            case Code.ChangeBlending:
                blendType = (int)parameters[1];
                break;

            case Code.PlaySound:
                sound = (string)parameters[0];
                // Both are given as percentages, so 80 becomes 0.8 and 100 becomes 1.0.
                volume = (int)parameters[1] / 100.0f;
                pitch = (int)parameters[2] / 100.0f;
                break;

            case Code.Script:
                script = (string)parameters[0];
                break;
        }
    }

    #endregion
}

// Script to define the movement route of a Game Object
[Serializable]
public class MoveRoute : ICloneable
{
    public bool wait;
    public bool skippable;
    public bool repeat;
    public List<MoveCommand> list;

    public void Cast()
    {
        // Casts each command in place; a null list throws here.
        list.ForEach(m => {
            m.Cast();
        });
    }

    public object Clone()
    {
        // Shallow copy: the clone shares the same list and MoveCommand objects, so casting or
        // editing commands through either route affects both.
        return this.MemberwiseClone();
    }
}
