/*
 * Plays a sound effect through MasterAudio and ends in the same frame, without waiting for
 * playback. Volume and pitch are stored in percent in the data, so parameters 100 and 50 give 1.0
 * and 0.5 to PlaySound.
 */
using UnityEngine;

public class EventCommandSoundEffect : EventCommand
{
    public string soundName;
    public float volume;
    public float pitch;

    public EventCommandSoundEffect()
    {
    }

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        soundName = data.stringParameters[0];
        volume = (float)data.intParameters[0] / 100f;
        pitch = (float)data.intParameters[1] / 100f;
    }

    public override void Start()
    {
        // Null, empty or "none" plays nothing and still ends the command.
        if (soundName == null || string.Empty == soundName || "none" == soundName)
        {
            isEnded = true;
            return;
        }

        DarkTonic.MasterAudio.MasterAudio.PlaySound(soundName,volume,pitch);

        isEnded = true;
    }

    public override void Update()
    {
    }
}
