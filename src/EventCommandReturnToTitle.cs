/*
 * Start hands control to GameManager.InvokeGotoTitle. SetCommandData only stores the data
 * reference.
 */
using UnityEngine;

public class EventCommandReturnToTitle : EventCommand
{
    public EventCommandReturnToTitle()
    {
    }
    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;
    }
    public override void Start()
    {
        GameManager.InvokeGotoTitle();
    }
    public override void Update()
    {
    }
}
