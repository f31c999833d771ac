/*
 * Starts groups of EaserObject components when a Fade begins fading out or in. It gives each of
 * them the fade's fadeTime as its length, so they last as long as the fade. Easers on fadeOut run
 * when the fade out starts and those on fadeIn when the fade in starts. isFading is cleared only
 * when the fade in ends.
 */
using UnityEngine;

public class EaserObjectFade : MonoBehaviour 
{
    public Fade fade;

    EaserObject[] easerObjectFadeIn;
    EaserObject[] easerObjectFadeOut;
    public Transform fadeIn;
    public Transform fadeOut;

    public bool isFading;

    // Use this for initialization
    void Start () 
    {
        // Subscribing in Start means fades begun before Start are not seen.
        fade.OnFadeIn += HandleOnFadeIn;
        fade.OnFadeOut += HandleOnFadeOut;
        fade.OnEndFadeIn += HandleOnEndFadeIn;

        // Components are gathered once here, so easers added later are never started.
        easerObjectFadeOut = fadeOut.GetComponents<EaserObject>();
        easerObjectFadeIn = fadeIn.GetComponents<EaserObject>();
    }

    void HandleOnEndFadeIn()
    {
        isFading = false;
    }

    void HandleOnFadeOut()
    {
        isFading = true;

        foreach(EaserObject e in easerObjectFadeOut)
        {
            e.time = fade.fadeTime;
            e.StartEase();
        }
    }

    void HandleOnFadeIn()
    {
        isFading = true;

        foreach(EaserObject e in easerObjectFadeIn)
        {
            e.time = fade.fadeTime;
            e.StartEase();
        }
    }
	
    // Update is called once per frame
    void Update()
    {
        if (isFading == false)
            return;
    }
}
