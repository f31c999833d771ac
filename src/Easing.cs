/*
 * Holds three serializable tweens, for a float, a Vector3 and a Color, which all work the same
 * way. Start records Time.time and clears isEnded, and it must be called before Update. Each
 * Update then either ends the tween or asks Equations for the eased value from the elapsed time,
 * `from`, the change `to - from` and the duration `time`. Once more than `time` seconds have
 * passed, Update sets value exactly to `to` and sets isEnded, after which it does nothing until
 * Start is called again.
 */
using UnityEngine;

[System.Serializable]
public class EaseFloat
{
    public float time;
    public float delay;

    public float from;
    public float to;
    public float value;
    float delta;

    public EaseType easeType;
    float startTime;
    public bool isEnded;


    public void Start()
    {
        startTime = Time.time;
        isEnded = false;
    }

    public void Update()
    {
        if (isEnded)
        {
            return;
        }

        // The change is recomputed on every call, so editing from or to mid-tween takes effect on
        // the next frame.
        delta = to - from;
        float duration = time;
        float elapsedTime = Time.time - startTime;

        // The test is strict, so at exactly startTime + time the value still comes from Equations.
        // Example: time 2, started at 10: at 12.5 the tween ends with value = to.
        if (Time.time > startTime + time)
        {
            isEnded = true;
            value = to;
            return;
        }

        value = Equations.EaseFloat(elapsedTime, from, delta, duration, easeType);
    }
}

/// <summary>
/// Works the same as EaseFloat, with each component of the Vector3 driven by the one elapsed time.
/// </summary>
[System.Serializable]
public class EaseVector
{
    public float time;
    public float delay;

    public Vector3 from;
    public Vector3 to;
    public Vector3 value;
    Vector3 delta;

    public EaseType easeType;
    float startTime;
    public bool isEnded;   


    public void Start()
    {
        startTime = Time.time;
        isEnded = false;
    }

    public void Update()
    {
        if (isEnded)
        {
            return;
        }

        delta = to - from;
        float duration = time;
        float elapsedTime = Time.time - startTime;

        if(Time.time > startTime + time)
        {
            isEnded = true;
            value = to;
            return;
        }

        value = Equations.EaseVector(elapsedTime, from, delta, duration, easeType);
    }
}

/// <summary>
/// Works the same as EaseFloat, with the Color's change taken as `to - from` across all its
/// channels.
/// </summary>
[System.Serializable]
public class EaseColor
{
    public float time;
    public float delay;

    public Color from;
    public Color to;
    public Color value;
    Color delta;

    public EaseType easeType;
    float startTime;
    public bool isEnded;


    public void Start()
    {
        startTime = Time.time;
        isEnded = false;
    }

    public void Update()
    {
        if (isEnded)
        {
            return;
        }

        delta = to - from;
        float duration = time;
        float elapsedTime = Time.time - startTime;

        if (Time.time > startTime + time)
        {
            isEnded = true;
            value = to;
            return;
        }

        value = Equations.EaseColor(elapsedTime, from, delta, duration, easeType);
    }
}
