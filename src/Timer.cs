/*
 * Tracks progress from zero toward a duration. `time` is the stored duration shrunk by the
 * fraction timeReduction. Every change to progress goes through the `timer` setter, which clamps
 * negatives to zero and calls Finish once progress reaches `time`. A caller runs StartTimer and
 * then UpdateTimer each frame, which advances progress by the scaled or unscaled frame delta times
 * timeScale. Finish raises OnFinish at most once per run, because isFinished guards it.
 */
using System;
using UnityEngine;

[Serializable]
public class Timer
{
    #region Fields

    [SerializeField] private float _time;
    [SerializeField] private float _timer;
    public float timeReduction;
    [SerializeField] private bool _isPaused;

    public float timeScale = 1;
    /// <summary>
    /// Starts true, so UpdateTimer does nothing until StartTimer is called.
    /// </summary>
    public bool isFinished = true;
    public bool isUnscaledTimer;

    #endregion

    #region Constructors

    public Timer()
    {
        isPaused = false;
        isFinished = true;
    }

    #endregion

    #region Actions

    public event Action OnFinish;

    #endregion

    #region Properties

    public float time
    {
        get
        {
            if (timeReduction != 0)
            {
                // Example: _time 10 with timeReduction 0.2 gives a duration of 8.
                return _time * (1 - timeReduction);
            }
            else
            {
                return absoluteTime;
            }
        }
        set
        {
            _time = value;
        }
    }

    public float absoluteTime
    {
        get
        {
            return _time;
        }
    }

    public float timer
    {
        get
        {
            return _timer;
        }
        set
        {
            _timer = value;

            // Compares against the reduced duration, so the timer can finish before reaching
            // _time.
            if(_timer >= this.time)
            {
                Finish();
            }
            else if(_timer < 0)
            {
                _timer = 0;
            }
        }
    }

    public float t
    {
        get
        {
            // A zero duration returns 0 rather than dividing by zero; otherwise timer 4 of a
            // duration of 8 gives 0.5.
            if (time == 0)
            {
                return 0;
            }
            else
            {
                return timer / time;
            }
        }
    }

    public bool isPaused
    { 
        get
        {
            return _isPaused;
        }
        set
        {
            _isPaused = value;
        }
    }

    #endregion

    #region Utilities

    public void Finish()
    {
        if (isFinished)
        {
            return;
        }
        // Snapping progress to the duration makes t read 1 after finishing, even if a step
        // overshot.
        _timer = time;
        isPaused = false;
        isFinished = true;

        if (OnFinish != null)
        {
            OnFinish();
        }
    }

    public void Pause()
    {
        isPaused = true;
    }

    public void Resume()
    {
        isPaused = false;
    }

    public void StartTimer()
    {
        // Goes through the setter, so a zero duration reaches Finish before isFinished is cleared
        // on the next line.
        timer = 0;
        isFinished = false;
        isPaused = false;
    }

    public void UpdateTimer()
    {
        if (isPaused || isFinished)
        {
            return;
        }

        if (isUnscaledTimer == false)
        {
            ForwardTimer(Time.deltaTime * timeScale);
        }
        else
        {
            ForwardTimer(Time.unscaledDeltaTime * timeScale);
        }
    }

    public void SetTimer(float time)
    {
        timer = time;
    }

    /// <summary>
    /// With ignoreTimeReduction the rate applies to the raw _time: rate 0.5 with _time 10 and
    /// reduction 0.2 gives 5 instead of 4.
    /// </summary>
    public void SetTimerRate(float rate, bool ignoreTimeReduction = false)
    {
        if (ignoreTimeReduction)
        {
            timer = _time * rate;
        }
        else
        {
            timer = time * rate;
        }
    }

    public void ForwardTimer(float time)
    {
        timer += time;
    }

    public void ForwardTimerRate(float rate, bool ignoreTimeReduction = false)
    {
        if (ignoreTimeReduction)
        {
            timer += _time * rate;
        }
        else
        {
            timer += time * rate;
        }
    }

    /// <summary>
    /// The setter clamps the result, so stepping back past zero stops at 0.
    /// </summary>
    public void BackTimer(float time)
    {
        timer -= time;
    }

    public void BackTimerRate(float rate, bool ignoreTimeReduction = false)
    {
        if (ignoreTimeReduction)
        {
            timer -= _time * rate;
        }
        else
        {
            timer -= time * rate;
        }
    }

    #endregion
}
