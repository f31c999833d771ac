/*
 * Shakes the camera for a duration and, when wait is set, holds the event until the duration
 * passes. SetCommandData reads power, speed, and the third parameter as hundredths of a second, so
 * 200 gives 2 s. Start calls ScreenEffectManager.ShakeCamera with the time, then either ends or
 * starts the inherited countdown.
 */
using UnityEngine;

public class EventCommandShakeCamera : EventCommandWait
{
    public float time;
    public int power;
    public int speed;


    public EventCommandShakeCamera(float time, bool wait)
    {
        this.time = time;
        this.wait = wait;
    }

    public EventCommandShakeCamera()
    {
    }

    public override void SetCommandData(EventCommandData data)
    {
        this.data = data;

        time = (float)data.intParameters[2] / 100f;
        power = data.intParameters[0];
        speed = data.intParameters[1];
        wait = data.boolParameters[0];
    }

    public override void Start()
    {
        ScreenEffectManager.ShakeCamera(time);

        waitTime = time;
        if (wait == false)
        {
            isEnded = true;
            return;
        }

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
