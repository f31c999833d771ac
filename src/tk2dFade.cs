/*
 * Draws a Fade's transitions by easing a tk2d sprite's colour. A fade out eases fadeColorFrom to
 * fadeColorTo. A fade in reverses that when autoFadeIn is on and repeats it otherwise. The sprite
 * is hidden when the fade in ends. easeColor is driven by hand from Update, and its value is
 * copied to the sprite each frame while isFading.
 */
using UnityEngine;

/// <summary>
/// fade tk2d sprite
/// </summary>
public class tk2dFade : MonoBehaviour {

    public Fade fade;
    public tk2dSprite sprite;

    public EaseColor easeColor;
    public bool isFading;

    // Use this for initialization
    void Start()
    {
        fade.OnFadeIn += HandleOnFadeIn;
        fade.OnFadeOut += HandleOnFadeOut;
        fade.OnEndFadeIn += HandleOnEndFadeIn;
    }

    void HandleOnEndFadeIn()
    {
        isFading = false;
        // Hiding the sprite once the fade in ends removes the overlay.
        sprite.gameObject.SetActive(false);
    }

    void HandleOnFadeOut()
    {
        isFading = true;

        sprite.color = fade.fadeColorFrom;
        easeColor.from = fade.fadeColorFrom;
        easeColor.to = fade.fadeColorTo;
        easeColor.time = fade.fadeTime;

        // Called directly here, not by Unity, to restart the ease after its endpoints and time are
        // set.
        easeColor.Start();

        sprite.gameObject.SetActive(true);
    }

    void HandleOnFadeIn()
    {
        isFading = true;

        // Without autoFadeIn the fade in plays the same direction as the fade out.
        if (fade.autoFadeIn)
        {
            sprite.color = fade.fadeColorTo;
            easeColor.from = fade.fadeColorTo;
            easeColor.to = fade.fadeColorFrom;
        }
        else
        {
            sprite.color = fade.fadeColorFrom;
            easeColor.from = fade.fadeColorFrom;
            easeColor.to = fade.fadeColorTo;
        }

        easeColor.time = fade.fadeTime;

        easeColor.Start();

        sprite.gameObject.SetActive(true);
    }

    // Update is called once per frame
    void Update()
    {
        if (isFading == false)
            return;

        easeColor.Update();
        sprite.color = easeColor.value;
    }
}
