/*
 * Sets one of the owning event's self switches. SetCommandData maps the letters A–D to 0–3, so "C"
 * gives 2, and any other string falls back to 0. A first int parameter of 0 means on. Start and
 * end are equal, so Start sets exactly one switch through eventObject.
 */
using UnityEngine;

public class EventCommandSelfSwitch : EventCommand
{
    public bool value;

    public int mapID;
    public int eventID;

    public int start;
    public int end;

    private string[] types = new string[]{"A","B","C","D"};

    public EventCommandSelfSwitch()
    {
    }

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        value = data.intParameters[0] == 0;

        string type = data.stringParameters[0];
        start = 0;
        for (int i = 0; i < types.Length; i++ )
        {
            if (type == types[i])
            {
                start = i;
                break;
            }
        }
        end = start;
    }

    public override void Start()
    {
        isEnded = true;
        eventObject.SetSelfSwitches(value,start,end);
    }

    public override void Update()
    {
    }
}
