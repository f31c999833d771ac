/*
 * Runs a timed screen-fade state machine and reports each phase through events, leaving the
 * drawing to listeners. FadeOut counts fadeTime down in Update. When it ends, autoFadeIn starts
 * the fade in, either at once or after fadeWait seconds of waiting, and the fade in's countdown
 * then ends the sequence. A callback passed to FadeOut runs once when the fade out ends, after any
 * automatic fade in has begun. isFading gates Update, so nothing advances until FadeIn or FadeOut
 * is called.
 */
using UnityEngine;
using UnityEngine.UI;

public class Fade : MonoBehaviour 
{
    public bool isFadeWait { get; private set; }

    /// <summary> Fadeing? </summary>
    public bool isFading { get; private set; }

    /// <summary> Fade in? </summary>
    public bool isFadeIn { get; private set; }

    /// <summary> Fade out? </summary>
    public bool isFadeOut { get; private set; }

    private System.Action callback;

    /// <summary> Fade time </summary>
    public float fadeTime = 0f;
    private float fadeTimer = 0f;

	public float fadeWait = 0;
	
	private float fadeWaitTimer = 0f;

    public Color fadeColor;
    public Color fadeColorFrom;
    public Color fadeColorTo;

    public bool autoFadeIn = true;

    void Awake()
    {
        isFading = false;
        isFadeIn = false;
        isFadeOut = false;
    }

	void Start () 
    {

	}

    void Update()
    {
        if (isFading == false)
            return;

        UpdateFade();
    }
	
	public void FadeOut(System.Action callback)
    {
        // A request during a fade is ignored, and its callback is dropped with it.
        if(isFading)
            return;

        FadeOut();
		
        // The callback is stored after FadeOut, so OnFadeOut handlers run before it is set.
        this.callback = callback;
    }
	
	public float totalFadeTime
	{
		get
		{
			// E.g. fadeTime 0.5 and fadeWait 1 give 2 seconds.
			return fadeTime * 2.0f + fadeWait;
		}
	}
	
    private void UpdateFade()
    {

		// During the wait the fade countdown does not run; the wait is checked before isFading.
		if(isFadeWait)
		{
			fadeWaitTimer -= 1f * Time.deltaTime;
			if (fadeWaitTimer <= 0f)
            {
                EndFadeWait();
            }
			
			return;
		}

        if (isFading == false)
            return;

        // With fadeTime 0 the fade ends on the next frame.
        fadeTimer -= 1f * Time.deltaTime;
        
        if (fadeTimer <= 0f)
        {
            EndFade();
        }
    }
	
	private void StartFadeWait()
	{
		fadeWaitTimer = fadeWait;
		isFadeWait = true;

        if (OnFadeWait != null)
            OnFadeWait();
	}
	
	private void EndFadeWait()
	{
        if (OnEndFadeWait != null)
            OnEndFadeWait();

		isFadeWait = false;
		FadeIn();
	}

    private void EndFadeIn()
    {
        if(OnEndFadeIn != null)
            OnEndFadeIn();

		isFading = false;
    }

    private void EndFadeOut()
    {
        if (OnEndFadeOut != null)
            OnEndFadeOut();


        // A fadeWait of 0 skips the wait phase and its events.
        if (autoFadeIn)
        {
            if (fadeWait == 0)
            {
                FadeIn();
            }
            else
            {
                StartFadeWait();
            }
        }
    }
	
	/// <summary>
	/// The in and out flags decide which phase just ended.
	/// </summary>
	private void EndFade()
    {
        if (isFadeIn && isFadeOut == false)
        {
            EndFadeIn();
            isFading = false;
        }
        else if (isFadeIn == false && isFadeOut)
        {
            EndFadeOut();

        }

        // Without autoFadeIn a finished fade out also clears isFading, so Update stops until the
        // next FadeIn.
        if (autoFadeIn == false)
        {
            isFading = false;
        }

        if (callback != null)
        {
            callback();
            callback = null;
        }
    }

    /// <summary>
    /// Restarts the countdown even mid-fade and clears any wait.
    /// </summary>
    public void FadeIn()
    {
        fadeTimer = fadeTime;
        isFading = true;
        isFadeOut = false;
        isFadeIn = true;
		isFadeWait = false;

        if (OnFadeIn != null)
            OnFadeIn();
    }

    public void FadeOut()
    {
        fadeTimer = fadeTime;
        isFading = true;
        isFadeOut = true;
        isFadeIn = false;
		isFadeWait = false;

        if (OnFadeOut != null)
            OnFadeOut();
    }

	/// <summary> If Fade Wait (Black)... </summary>
	public event System.Action OnFadeWait;
    /// <summary> If end Fade wait... </summary>
    public event System.Action OnEndFadeWait;
    /// <summary> If Fade in starts... </summary>
    public event System.Action OnFadeIn;
    /// <summary>  If end Fade in... </summary>
    public event System.Action OnEndFadeIn;
    /// <summary> If Fade out... </summary>
    public event System.Action OnFadeOut;
    /// <summary>  If end Fade out... </summary>
    public event System.Action OnEndFadeOut;
}
