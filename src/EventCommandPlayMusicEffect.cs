/*
 * Plays a music effect through UniMusic.PlayME and ends the command in the same frame, without
 * waiting for playback to finish. SetCommandData reads the name and the percent volume and pitch,
 * so 50 becomes 0.5. Start writes volume and pitch to UniMusic before calling PlayME.
 */
using UnityEngine;

public class EventCommandPlayMusicEffect : EventCommand
{
    public string musicName;
    public float volume;
    public float pitch;

    public EventCommandPlayMusicEffect()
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
        // As with the music command, "none" or null plays nothing and still ends the command.
        if (musicName == null || "none" == musicName)
        {
            isEnded = true;
            return;
        }

        UniMusic.volume = volume;
        UniMusic.pitch = pitch;
        UniMusic.PlayME(musicName);
        isEnded = true;
    }

    private void HandleSoundFinished()
    {

    }

    public override void Update()
    {
        if (isEnded)
        {
            return;
        }
    }
}
