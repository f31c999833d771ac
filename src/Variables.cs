/*
 * Holds a named bank of boolean switches and integer variables of the same length, indexed from 0.
 * Range methods write or apply arithmetic over inclusive index ranges, and the single-index forms
 * pass the same index as start and end. Each range loop stops at the first index past the array's
 * end and logs it, leaving earlier writes in place. The range loops check only the upper bound,
 * while IsDefinedSwitch and IsDefinedValue check both and let callers test an index first.
 */
using System;
using System.Linq;
using UnityEngine;

[Serializable]
public class Variables
{
    public string name;
    public bool[] switches;
    public int[] intVariables;

    /// <summary>
    /// Parameterless constructor for serializers; it leaves both arrays null and count 0.
    /// </summary>
    public Variables()
    {
        
    }

    /// <summary>
    /// count sizes both arrays, e.g. 3 gives switches {false,false,false} and variables {0,0,0}.
    /// </summary>
    public Variables(int count, string name)
    {
        this.count = count;

        // default value
        switches = Enumerable.Repeat(false, count).ToArray(); 
        intVariables = Enumerable.Repeat(0, count).ToArray();

        this.name = name;
    }

    /// <summary> start 1 (default) </summary>
    public int count { get; private set; }


    /// <summary>
    /// Has no bounds check of its own; every integer operation below writes through it.
    /// </summary>
    public void SetIntVariable(int index, int value)
    {
        intVariables[index] = value;
    }

    public bool IsDefinedSwitch(int index)
    {
        if (index >= switches.Length || index < 0)
        {
            Debug.LogError(name + " defined switches index is out of range. " + index);
            return false;
        }
        return true;
    }

    public bool IsDefinedValue(int index)
    {
        if (index >= intVariables.Length || index < 0)
        {
            Debug.LogError(name + " defined int variables index is out of range. " + index);
            return false;
        }
        return true;
    }

    /// <summary>
    /// Set true or false to switch
    /// </summary>
    public void SetSwitch(bool value, int index)
    {
        SetSwitches(value, index, index);
    }

    /// <summary>
    /// Set switches to value
    /// </summary>
    public void SetSwitches(bool value, int start, int end)
    {
        // The end is inclusive, and a start past the end changes nothing. E.g. SetSwitches(true,
        // 2, 4) on length 4 sets 2 and 3, then logs at 4 and stops.
        for (int i = start; i <= end; i++)
        {
            if (i >= switches.Length)
            {
                Debug.LogError(name + " switches index is out of range. " + i);
                return;
            }
            switches[i] = value;
        }  

    }

    /// <summary>
    /// Toggle off on switches
    /// </summary>
    public void ToggleSwitches(int start, int end)
    {
        // Each switch in the range is flipped on its own, so mixed states stay mixed.
        for (int i = start; i <= end; i++)
        {
            if (i >= switches.Length)
            {
                Debug.LogError(name + " switches index is out of range. " + i);
                return;
            }
            switches[i] = !switches[i];
        }
    }

    /// <summary>
    /// Set to variable
    /// </summary>
    public void SetVariables(int value, int index)
    {
        SetVariables(value, index, index);
    }
  
    /// <summary>
    /// Add to variable
    /// </summary>
    public void AddVariables(int value, int index)
    {
        AddVariables(value, index, index);
    }

    /// <summary>
    ///  Sub to variable
    /// </summary>
    public void SubVariables(int value, int index)
    {
        SubVariables(value, index, index);
    }

    /// <summary>
    /// Mul to variable
    /// </summary>
    public void MulVariables(int value, int index)
    {
        MulVariables(value, index, index);
    }

    /// <summary>
    /// Div to variable
    /// </summary>
    public void DivVariables(int value, int index)
    {
        // A zero divisor returns silently; the range form checks again for direct callers.
        if (value == 0)
            return;

        DivVariables(value, index, index);
    }

    /// <summary>
    ///  Mod to variable
    /// </summary>
    public void ModVariables(int value, int index)
    {
        if (value == 0)
            return;

        ModVariables(value, index, index);
    }

    /// <summary>
    /// Set to variles value
    /// </summary>
    public void SetVariables(int value, int start, int end)
    {
        for (int i = start; i <= end; i++)
        {
            if (i >= intVariables.Length)
            {
                Debug.LogError(name + " set int variables index is out of range. " + i);
                return;
            }
            SetIntVariable(i, value);
        }
    }

    /// <summary>
    //  Add to variables
    /// </summary>
    public void AddVariables(int value, int start, int end)
    {
        for (int i = start; i <= end; i++)
        {
            if (i >= intVariables.Length)
            {
                Debug.LogError(name + " add int variables index is out of range. " + i);
                return;
            }       
            SetIntVariable(i, intVariables[i] + value);
        }
    }

    /// <summary>
    /// Sub to variables
    /// </summary>
    public void SubVariables(int value, int start, int end)
    {
        for (int i = start; i <= end; i++)
        {
            if (i >= intVariables.Length)
            {
                Debug.LogError("sub int variables index is out of range. " + i);
                return;
            }
            SetIntVariable(i, intVariables[i] - value);
        }
    }

    /// <summary>
    /// Mul to variables
    /// </summary>
    public void MulVariables(int value, int start, int end)
    {
        for (int i = start; i <= end; i++)
        {
            if (i >= intVariables.Length)
            {
                Debug.Log(name + " mul int variables index is out of range. " + i);
                return;
            }
            // Overflow wraps in C#'s default unchecked context.
            SetIntVariable(i, intVariables[i] * value);
        }
    }

    /// <summary>
    /// Div to variables
    /// </summary>
    public void DivVariables(int value, int start, int end)
    {
        if (value == 0)
            return;

        for (int i = start; i <= end; i++)
        {
            if (i >= intVariables.Length)
            {
                Debug.LogError(name + " div int variables index is out of range. " + i);
                return;
            }
            // Integer division truncates toward zero, e.g. -7 / 2 = -3.
            SetIntVariable(i, intVariables[i] / value);
        }
    }

    /// <summary>
    /// Mod to variables
    /// </summary>
    public void ModVariables(int value, int start, int end)
    {
        if (value == 0)
            return;

        for (int i = start; i <= end; i++)
        {
            if (i >= intVariables.Length)
            {
                Debug.LogError(name + " mod int variables index is out of range. " + i);
                return;
            }
            // The result takes the dividend's sign, e.g. -7 % 3 = -1.
            SetIntVariable(i, intVariables[i] % value);
        }
    }

    /// <summary>
    /// Erase all data.
    /// </summary>
    public void Erase()
    {
        // Rebuilds both arrays at count's length rather than their current length.
        switches = Enumerable.Repeat(false, count).ToArray(); ;
        intVariables = Enumerable.Repeat(0, count).ToArray();
    }
}
