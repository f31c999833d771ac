/*
 * Stops the current UniMusic track and ends in the same frame, without reading any command data.
 */
using UnityEngine;

public class EventCommandMusicStop : EventCommand
{
    public string empty = "empty";

    public EventCommandMusicStop()
    {
    }

    public override void Start()
    {
        UniMusic.Stop();
        isEnded = true;
    }

    public override void Update()
    {
    }
}
