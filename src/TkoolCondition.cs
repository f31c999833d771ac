/*
 * Holds serialized conditions for an event: two switch checks, a variable check, an actor check
 * and an item check, each with its own enable flag.
 */
using System;

// RPG Maker style event condition class
[Serializable]
public class TkoolCondition
{
    #region Fields

    public bool switch1_valid;
    public int switch1_id;
    public bool switch2_valid;
    public int switch2_id;
    public bool variable_valid;
    public int variable_id;
    public int variable_value;
    public bool actor_valid;
    public int actor_id;
    public bool item_valid;
    public int item_id;

    #endregion
}
