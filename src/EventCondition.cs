/*
 * Holds one event condition and evaluates it against game state. CheckCondition picks the source
 * by type: global or event-local switches and variables, self switches, item counts or equipment.
 * It returns false for undefined types, for Member, for null self-switch data, and for indexes
 * that IsDefinedSwitch or IsDefinedValue reject. Variable comparisons go through IntVariale and
 * item comparisons through ItemCount, both with the stored quantity on the left of operation.
 * Clone makes a shallow copy.
 */
using UnityEngine;

[System.Serializable]
public class EventCondition : System.ICloneable {
    public enum ConditionType
    {
        None,
        Switch,
        SelfSwitch,
        Variable,
        Item,
        ItemEquipment,
        GlobalSwitch,
        GlobalVariable,
        Member,
    };

    public enum Operation
    {
        Equal,
        NotEqual,
        GreaterThan,
        LessThan,
        GreaterThanOrEqual,
        LessThanOrEqual,
    };

    public enum Operand
    {
        Constant,
        Variable,
    };

    /// <summary>
    /// Selects which source CheckCondition reads. Member has no case and always evaluates to false.
    /// </summary>
    public ConditionType type;
    /// <summary>
    /// Number of the switch, self switch, variable or item being tested. For ItemEquipment it is
    /// passed to IsEquipped.
    /// </summary>
    public int index;
    /// <summary>
    /// Expected switch state for the Switch, GlobalSwitch and SelfSwitch types.
    /// </summary>
    public bool boolean;
    /// <summary>
    /// The constant compared against, or, with Operand.Variable, the index of the variable that
    /// holds the comparison value.
    /// </summary>
    public int value;
    /// <summary>
    /// The operation applies with the tested quantity on the left and the comparison value on the
    /// right.
    /// </summary>
    public Operation operation;
    public Operand operand;


    public EventCondition()
    {
    }

    /// <summary>
    /// All fields are enums, ints or a bool, so the MemberwiseClone copy shares no mutable state
    /// with the original.
    /// </summary>
    public object Clone()
    {
        return this.MemberwiseClone();
    }


    public bool CheckCondition(EventObject eventObject)
    {
        // Rejects a type cast from an integer outside the enum, for example (ConditionType)20,
        // before the switch runs.
        if (System.Enum.IsDefined(typeof(ConditionType), type) == false)
        {
            return false;
        }

        switch (type)
        {
            case ConditionType.None:
                {
                    return true;
                }
            // Passes when the switch equals boolean, so an expectation of false succeeds while the
            // switch is off.
            case ConditionType.GlobalSwitch:
                {
                    var variables = Singleton<GameManager>.instance.gameData.globalVariables;
                    if (variables.IsDefinedSwitch(index) == false)
                    {
                        return false;
                    }

                    if(variables.switches[index] == boolean)
                        return true;

                    return false;
                }
            // Same test as GlobalSwitch, but on the owning event's local variables.
            case ConditionType.Switch:
                {
                    var variables = eventObject.localVariables;
                    if (variables.IsDefinedSwitch(index) == false)
                    {
                        return false;
                    }

                    if (variables.switches[index] == boolean)
                        return true;

                    return false;
                }
            // A null eventObject or a null selfSwitches array gives false. The index is used on
            // the array directly, so it must lie within its length.
            case ConditionType.SelfSwitch:
                {
                    if (null == eventObject)
                    {
                        return false;
                    }

                    //eventObject.selfSwitchesがnullになってることがある
                    bool[] selfSwitches = eventObject.selfSwitches;

                    //回避のつもり
                    if(selfSwitches == null)
                    {
                        return false;
                    }

                    if(selfSwitches[index] == boolean)
                        return true;
                    
                    return false;
                }
            // Example: variable 5 holds 10, operation is GreaterThan and value is 7. With
            // Constant, IntVariale tests 10 > 7, which is true. With Variable and intVariables[7]
            // equal to 12, it tests 10 > 12, which is false.
            case ConditionType.GlobalVariable:
                {
                    Variables variables = Singleton<GameManager>.instance.gameData.globalVariables;
                    if (variables.IsDefinedValue(index) == false)
                    {
                        return false;
                    }

                    // An operand outside the two enum values reaches the return false after the
                    // switch.
                    switch (operand)
                    {
                        case Operand.Constant:
                            {
                                return IntVariale(value, variables);
                            }
                        case Operand.Variable:
                            {
                                // With a Variable operand, the value is read from the variable
                                // whose index is value.
                                return variables.IsDefinedValue(value) && IntVariale(variables.intVariables[value], variables);
                            }
                    }
                    return false;
                }
            // Same comparison as GlobalVariable, but on the owning event's local variables,
            // including the lookup for a variable operand.
            case ConditionType.Variable:
                {
                    Variables variables = eventObject.localVariables;
                    if(variables.IsDefinedValue(index) == false)
                    {
                        return false;
                    }

                    switch (operand)
                    {
                        case Operand.Constant:
                            {
                                return IntVariale(value,variables);
                            }
                        case Operand.Variable:
                            {
                                return variables.IsDefinedValue(value) && IntVariale(variables.intVariables[value],variables);
                            }
                    }
                    return false;
                }
            // Index names the item whose inventory count is compared. A variable operand is read
            // from GameManager's local variables, not from the event's own store.
            case ConditionType.Item:
                {
                    Variables variables = Singleton<GameManager>.instance.gameData.localVariables;
                    switch (operand)
                    {
                        case Operand.Constant:
                            {
                                return ItemCount(value);
                            }
                        case Operand.Variable:
                            {
                                // An undefined variable index makes the item condition fail
                                // instead of comparing.
                                if (variables.IsDefinedValue(value) == false)
                                {
                                    return false;
                                }
                                return ItemCount(variables.intVariables[value]);
                            }
                    }
                    return false;
                }
            // Ignores boolean, operation and value. Only whether item index is equipped matters.
            case ConditionType.ItemEquipment:
                {
                    return Singleton<ItemEquipment>.instance.IsEquipped(index);
                }
        }

        // Reached only by Member, since every other defined type returns inside its case.
        return false;
    }

    /// <summary>
    /// Compares the inventory count of item index, as the left operand, with value using operation.
    /// For example, 3 held with LessThan and value 5 gives true. An operation with no case gives
    /// false.
    /// </summary>
    private bool ItemCount(int value)
    {
        int itemCount = Singleton<ItemManager>.instance.itemInventory.Count(index);

        switch (operation)
        {
            //0
            case Operation.Equal:
                {
                    if (itemCount == value)
                    {
                        return true;
                    }

                    return false;
                }
            //1
            case Operation.NotEqual:
                {
                    if (itemCount == value)
                    {
                        return false;
                    }

                    return true;
                }
            //2
            case Operation.GreaterThan:
                {
                    if (itemCount > value)
                    {
                        return true;
                    }

                    return false;
                }
            //3
            case Operation.LessThan:
                {
                    if (itemCount < value)
                    {
                        return true;
                    }

                    return false;
                }
            //4
            case Operation.GreaterThanOrEqual:
                {
                    if (itemCount >= value)
                    {
                        return true;
                    }

                    return false;
                }
            //5
            case Operation.LessThanOrEqual:
                {
                    if (itemCount <= value)
                    {
                        return true;
                    }

                    return false;
                }
        }

        return false;
    }

    /// <summary>
    /// Checks index again, so a caller that skipped the check still gets false for an index that
    /// IsDefinedValue rejects.
    /// </summary>
    private bool IntVariale(int value, Variables variables)
    {
        if (variables.IsDefinedValue(index) == false)
            return false;

        // The variable at index is the left operand. For example, intVariables[index] of 4 with
        // GreaterThanOrEqual and value 4 gives true, while LessThan gives false. An operation with
        // no case returns false.
        switch (operation)
        {
            //0
            case Operation.Equal:
                {
                    if (variables.intVariables[index] == value)
                    {
                        return true;
                    }

                    return false;
                }
            //1
            case Operation.NotEqual:
                {
                    if (variables.intVariables[index] == value)
                    {
                        return false;
                    }

                    return true;
                }
            //2
            case Operation.GreaterThan:
                {
                    if (variables.intVariables[index] > value)
                    {
                        return true;
                    }

                    return false;
                }
            //3
            case Operation.LessThan:
                {
                    if (variables.intVariables[index] < value)
                    {
                        return true;
                    }

                    return false;
                }
            //4
            case Operation.GreaterThanOrEqual:
                {
                    if (variables.intVariables[index] >= value)
                    {
                        return true;
                    }

                    return false;
                }
            //5
            case Operation.LessThanOrEqual:
                {
                    if (variables.intVariables[index] <= value)
                    {
                        return true;
                    }

                    return false;
                }
        }

        return false;
    }
}
