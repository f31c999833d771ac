/*
 * Base timer for eases. A derived component reads t each frame to set its value, then calls
 * UpdateTimer to advance it, and overrides StartEase and Finish to apply the start and end values.
 * StartEase resets the timer and raises OnStartEase. UpdateTimer adds scaled frame time until t
 * reaches 1 and then calls Finish. Finish pins t to 1, starts every next easer at once or after
 * nextEaseDelay, and raises OnEndEase. Start and OnEnable can begin the ease on their own, at once
 * or through a delayed Invoke.
 */
using UnityEngine;

/// <summary>
/// "If Ease" script.
/// </summary>
public class EaserObject : MonoBehaviour
{
    [SerializeField]
    private string _easerName;
    /// <summary>
    /// Easers started together when this one finishes, so eases can be chained.
    /// </summary>
    public EaserObject[] nextEaser;
    public float startDelay;
    public float nextEaseDelay;
    [SerializeField]
    private bool pause;
    public bool autoStart;
    public bool enableAutoStart;
    /// <summary>
    /// Seconds for t to go from 0 to 1 at timeScale 1, since t is timer divided by time.
    /// </summary>
    public float time = 1f;
    public float timeScale = 1f;
    /// <summary>
    /// When true, disabling the object marks the ease finished without calling Finish, so no end
    /// value is applied and OnEndEase is not raised.
    /// </summary>
    public bool disableFinish = true;

    /// <summary> If ease started... </summary>
    public event System.Action OnStartEase;
    /// <summary> If ease ended... </summary>
    public event System.Action OnEndEase;

    public string easerName
    {
        get { return _easerName; }
        set { _easerName = value; }
    }

    /// <summary> Easing time </summary>
    public float timer { get; private set; }
    /// <summary> Easing time interpolation rate 0.0 ~ 1.0 </summary>
    public float t { get; private set; }
    /// <summary> is ease finished? finish ease it said calling Finish method </summary>
    public bool isFinished { get; private set; }
    /// <summary> Pause make this true </summary>
    public bool isPaused
    {
        get { return pause; }
        set { pause = value; }
    }


    void Awake()
    {
        Initialize();
    }

    void Start()
    {
        AutoStart();
    }

    void OnEnable()
    {
        Initialize();
        EnableAutoStart();
    }

    void OnDisable()
    {
        if (disableFinish)
            Initialize();
    }

    /// <summary>
    /// Marking the ease finished means derived Update methods return early until StartEase is
    /// called.
    /// </summary>
    protected void Initialize()
    {
        t = 0f;
        timer = 0f;
        isFinished = true;
    }

    /// <summary>
    /// Runs only from Start, and only when enableAutoStart is off, so the two flags never both
    /// start the ease on the first activation; OnEnable runs before Start.
    /// </summary>
    protected void AutoStart()
    {
        if (autoStart)
        {
            if (enableAutoStart == false)
            {
                if (startDelay != 0f)
                {
                    // Cancelling first means a repeated call restarts the delay instead of
                    // queueing a second start.
                    if (IsInvoking("_StartEase"))
                        CancelInvoke("_StartEase");
                    Invoke("_StartEase", startDelay);
                }
                else
                {
                    StartEase();
                }
            }
        }
    }

    /// <summary>
    /// Called on every OnEnable, so the ease restarts each time the object is reactivated.
    /// </summary>
    protected void EnableAutoStart()
    {
        if (enableAutoStart)
        {
            if (startDelay != 0f)
            {
                if (IsInvoking("_StartEase"))
                    CancelInvoke("_StartEase");
                Invoke("_StartEase", startDelay);
            }
            else
            {
                StartEase();
            }
        }
    }

    /// <summary>
    /// Target for Invoke, which finds methods by their string name, so renaming this method breaks
    /// delayed starts.
    /// </summary>
    private void _StartEase()
    {
        StartEase();
    }

    public virtual void NextEase()
    {
        if (nextEaser == null || nextEaser.Length == 0)
            return;

        foreach (var e in nextEaser)
        {
            e.StartEase();
        }
    }


    /// <summary>
    /// t can pass 1 on the last frame, e.g. with time 1, timer 0.95 and a frame of 0.1 it reaches
    /// 1.05; Finish then clamps it to 1.
    /// </summary>
    protected void UpdateTimer()
    {
        if (isFinished)
            return;

        timer += Time.deltaTime * timeScale;
        t = timer / time;

        if (t >= 1)
            Finish();
    }

    /// <summary>
    /// Can be called directly to jump to the end; overrides apply the final value before calling
    /// this.
    /// </summary>
    public virtual void Finish()
    {
        t = 1f;
        isFinished = true;

        if (nextEaseDelay != 0f)
        {
            if (IsInvoking("NextEase"))
                CancelInvoke("NextEase");
            Invoke("NextEase", nextEaseDelay);
        }
        else
        {
            NextEase();
        }

        isPaused = false;

        // If ease ended...
        if (OnEndEase != null)
            OnEndEase();
    }

    /// <summary>
    /// The time parameter is a starting offset in seconds and shadows the field, hence this.time;
    /// e.g. StartEase(0.5) with time 2 begins at t = 0.25.
    /// </summary>
    public virtual void StartEase(float time = 0f)
    {
        timer = time;
        t = timer / this.time;
        isFinished = false;
        isPaused = false;

        // If ease started...
        if (OnStartEase != null)
            OnStartEase();
    }

}
