/*
 * Blinks a set of objects and sprites by flipping them between shown and hidden each time
 * blinkTimer runs out. StartBlink picks the first phase from the targets' current state and starts
 * the timers, either on demand or on enable when blinkOnEnable is set. Unless endless is set, a
 * second timer bounds the whole run, and Finish then leaves the targets shown or hidden and pauses
 * both timers. A shown target is an active object or a white sprite; a hidden one is an inactive
 * object or a sprite tinted blinkColor.
 */
using UnityEngine;

public class BlinkObject : MonoBehaviour {
    public bool endless;
    public Timer timer;
    public Timer blinkTimer;
    public GameObject[] targetObjects;
    public UnityEngine.Color blinkColor = UnityEngine.Color.clear;
    public tk2dSprite[] targetSprites;
    public Color[] spriteColors;
    public bool blinkOut;
    public float blinkAlpha = 1f;
    public bool useEase;
    public EaserEase easeType;
    public float from;
    public float to;
    bool blink;
    public bool isFinished { get; private set; }
    public bool blinkOnEnable = false;

    void OnEnable() {
        if (blinkOnEnable) {
            StartBlink();
        }
    }

    /// <summary>
    /// Starts idle so Update does nothing until StartBlink; Awake runs before OnEnable, so a
    /// StartBlink made on enable still takes effect.
    /// </summary>
    void Awake() {
        isFinished = true;
    }

	void Start () {
	}

	void Update () {
        if (isFinished) return;

        if(!endless) {timer.UpdateTimer(); }
        blinkTimer.UpdateTimer();

        if (blinkTimer.isFinished) {
            blink = !blink;
            SetActiveTargets(blink);

            // The next blink interval is eased from from to to by the whole run's progress, so
            // blinks can speed up or slow down over the run.
            if (useEase) {
                blinkTimer.time = Easer.Ease(easeType, from, to, timer.t);
            }
            
            blinkTimer.StartTimer();
        }

        // An endless blink never ends here; only a call to Finish stops it.
        if(!endless && timer.isFinished) {
            Finish();
        }
	}

    /// <summary>
    /// true activates the objects and tints the sprites white; false deactivates the objects and
    /// tints the sprites blinkColor, which is clear by default.
    /// </summary>
    void SetActiveTargets(bool value) {
        foreach (GameObject g in targetObjects) {
             g.SetActive(value);
        }

        for(int i = 0; i < targetSprites.Length; i++) {
            if (value) {
                targetSprites[i].color = UnityEngine.Color.white;
            } else {
                targetSprites[i].color = blinkColor;
            }
        }
    }

    void SetSpriteColor() {
        spriteColors = new Color[targetSprites.Length];

        for(int i = 0; i < targetSprites.Length; i++) {
            if(targetSprites[i].color.a == 0f) {
                Color c = blinkColor;
                c.a = targetSprites[i].color.a;
                targetSprites[i].color = c;
            } else if(targetSprites[i].color.a == 0f) {
                targetSprites[i].color = UnityEngine.Color.white;
            } else {
                targetSprites[i].color = blinkColor;
            }
        }
    }

    public void Finish() {
        if (isFinished) return;

        if (blinkOut) {
            SetActiveTargets(false);
        } else {
            SetActiveTargets(true);
        }
        blink = true;
        timer.Pause();
        blinkTimer.Pause();
        isFinished = true;
    }

    /// <summary>
    /// Only the first object is examined, then the first sprite, if any, replaces that result: a
    /// target that is currently active or visible makes the first phase hide it.
    /// </summary>
    void SetStartBlink() {
        foreach (GameObject g in targetObjects) {
            if (g.activeSelf) {
                blink = false;
                break;
            }

            blink = true;
            break;
        }

        foreach(tk2dSprite s in targetSprites) {
            if(s.color.a != 0f) {
                blink = false;
                break;
            }

            blink = true;
            break;
        }
    }

    public void StartBlink() {
        isFinished = false;
        SetSpriteColor();
        SetStartBlink();
        SetActiveTargets(blink);
        if(!endless) timer.StartTimer();

        if (useEase) {
            blinkTimer.time = from;
        }
        
        blinkTimer.StartTimer();
    }
}
