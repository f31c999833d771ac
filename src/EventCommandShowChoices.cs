/*
 * Shows a choice window with every string parameter from the data as an option and leaves isEnded
 * false. Update does nothing, so this class never marks the command ended itself.
 */
using UnityEngine;

public class EventCommandShowChoices : EventCommand
{
    public string[] choices;

    public EventCommandShowChoices(string[] choices)
    {
        this.choices = choices;
    }
    public EventCommandShowChoices()
    {
    }

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;
    }

    public override void Start()
    {
        UIMessageWindowController.ShowChoicesWindow(data.stringParameters.ToArray());
        isEnded = false;
    }

    public override void Update()
    {
    }
}
