/*
 * Runs a screen fade on the shared event fade object and, when wait is set, holds the event until
 * the fade time plus a quarter second has passed. Time, colours, wait and type come from the
 * constructor or the fields, since SetCommandData reads nothing. Start configures and starts the
 * fade, then either ends at once or primes the inherited timer that Update counts down.
 */
using UnityEngine;

public class EventCommandFade : EventCommandWait
{
    public float time;
    public FadeType fadeType;

    public enum FadeType
    {
        In,
        Out
    }

    public Color color;
    public Color colorFrom;
    public Color colorTo;



    public EventCommandFade(float time, Color color, Color colorFrom, Color colorTo, bool wait , FadeType fadeType)
    {
        this.time = time;
        this.wait = wait;
        this.color = color;
        this.colorFrom = colorFrom;
        this.colorTo = colorTo;
        this.fadeType = fadeType;
    }

    public EventCommandFade()
    {
    }

    public override void SetCommandData(EventCommandData data)
    {
    }

    public override void Start()
    {
        Fade fade = Singleton<ScreenEffectManager>.instance.eventFade;
        fade.fadeTime = time;

        fade.fadeColor = colorFrom;
        fade.fadeColorFrom = colorFrom;
        fade.fadeColorTo = colorTo;

        // Out and In overwrite the colours set just above with black: Out goes from clear to
        // opaque, and In goes from opaque to clear.
        if (fadeType == FadeType.Out)
        {
            fade.fadeColorFrom = new Color(0f, 0f, 0f, 0f);
            fade.fadeColorTo = new Color(0f, 0f, 0f, 1f);

            fade.fadeColor = new Color(0f, 0f, 0f, 1f);
        }
        else if(fadeType == FadeType.In)
        {
            fade.fadeColorTo = new Color(0f, 0f, 0f, 0f);
            fade.fadeColorFrom = new Color(0f, 0f, 0f, 1f);

            fade.fadeColor = new Color(0f, 0f, 0f, 0f);
        }

        if (fadeType == FadeType.Out)
        {
            fade.FadeOut();
        }
        else if (fadeType == FadeType.In)
        {
            fade.FadeIn();
        }

        //wait
        waitTime = time+0.25f;
        // waitTime is the fade time plus 0.25 s, so a 1 s fade holds the event for 1.25 s. Without
        // wait the command ends here, although waitTime is still set.
        if (wait == false)
        {
            isEnded = true;
            return;
        }

        // UpdateTimer, inherited from EventCommandWait, subtracts frame time from waitTimer on
        // each Update and sets isEnded once it reaches zero.
        waitTimer = waitTime;
        isEnded = false;
    }

    public override void Update()
    {
        if (isEnded)
            return;

        UpdateTimer();
    }
}
