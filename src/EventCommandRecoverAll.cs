/*
 * Marks itself ended, then calls PlayerManager.Healing with 1f and HealingType.Other. That single
 * call from Start is all the work it does.
 */
using UnityEngine;

//Value 既に回復は実装されているので未実装
public class EventCommandRecoverAll : EventCommand
{
    public int value;

    public EventCommandRecoverAll()
    {
    }
    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;
        value = data.intParameters[0];
    }
    public override void Start()
    {
        isEnded = true;
        PlayerManager.Healing(1f, BattleManager.HealingType.Other);
    }
    public override void Update()
    {
    }
}
