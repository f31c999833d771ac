/*
 * Starts background music through UniMusic and finishes in the same frame. SetCommandData reads
 * the track name and converts volume and pitch from percent, so 80 becomes 0.8. Start sets pitch
 * and volume before Play, so the track starts with those settings.
 */
using UnityEngine;

public class EventCommandMusic : EventCommand
{
    //多分名前
    public string musicName;

    public float volume;
    public float pitch;

    public EventCommandMusic()
    {
    }

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        musicName = data.stringParameters[0];
        volume = (float)data.intParameters[0] / 100f;
        pitch = (float)data.intParameters[1] / 100f;
    }

    public override void Start()
    {
        // A null name or "none" plays nothing, and this command still reports
        // itself as finished.
        if (musicName == null || "none" == musicName)
        {
            isEnded = true;
            return;
        }

        string name = musicName;
        UniMusic.pitch = pitch;
        UniMusic.volume = volume;
        UniMusic.Play(name);

        isEnded = true;
    }

    public override void Update()
    {
    }
}
