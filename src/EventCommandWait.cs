/*
 * Base for commands that hold the event for a while. waitTime is the duration in seconds,
 * waitTimer is the time remaining, and wait decides whether to hold at all. Start either ends at
 * once or copies waitTime into waitTimer, and Update calls UpdateTimer each frame until it reaches
 * zero. Subclasses reuse StartTimer and UpdateTimer with their own durations.
 */
using UnityEngine;

public class EventCommandWait : EventCommand
{
    public float waitTime;
    public float waitTimer;
    public bool wait;

    public EventCommandWait()
    {
        
    }


    //100%で1秒
    public EventCommandWait(float time)
    {
        this.waitTime = time;
        if (waitTime == 0f)
        {
            wait = false;
        }
        else
        {
            wait = true;
        }
    }

    public EventCommandWait(EventCommandData data)
    {
        SetCommandData(data);
    }

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        // The parameter is in hundredths of a second, so 100 gives 1 s, and 0 turns waiting off.
        waitTime = (float)data.intParameters[0] / 100f;

        if(waitTime == 0f)
        {
            wait = false;
        }
        else
        {
            wait = true;
        }
    }

    protected void StartTimer()
    {
        waitTimer = waitTime;
    }

    protected bool UpdateTimer()
    {
        // Frame time is subtracted first, so a timer that starts at or below zero ends on the
        // first Update.
        waitTimer -= Time.deltaTime * 1f;
        if (waitTimer <= 0)
        {
            isEnded = true;
            return true;
        }

        return false;
    }

    public override void Start()
    {
        if (wait == false)
        {
            isEnded = true;
            return;
        }

        StartTimer();
        isEnded = false;
    }

    public override void Update()
    {
        if (isEnded)
            return;

        UpdateTimer();
    }
}
