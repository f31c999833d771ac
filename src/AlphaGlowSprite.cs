/*
 * Fades a tk2d sprite's alpha between fromAlpha and toAlpha on a repeating timer. StartAlphaGlow
 * sets the range, applies the start alpha and starts glowTimer; it is called on enable when
 * startOnEnable is set. Update then eases the alpha by the timer's progress and restarts the timer
 * each time it runs out.
 */
using UnityEngine;

public class AlphaGlowSprite : MonoBehaviour {
    public enum GlowType { Loop, PingPong }
    [SerializeField] bool startOnEnable;
    [SerializeField] tk2dSprite sprite;
    [SerializeField] float currentAlpha;
    public GlowType glowType;
    public EaserEase easeType;
    public float fromAlpha;
    public float toAlpha;
    float currentFromAlpha;
    float currentToAlpha;
    public Timer glowTimer;
    bool _isFinished;


    public bool isFinished { get { return _isFinished; } }

    void Start() {
    
    }

    void Update() {
        glowTimer.UpdateTimer();
        if (glowTimer.isFinished) {
            glowTimer.StartTimer();
            // PingPong swaps the endpoints on each restart, so with 0 and 1 the alpha rises,
            // falls, then rises again; Loop jumps back to fromAlpha every cycle.
            if(glowType == GlowType.PingPong) {
                float temp = currentFromAlpha;
                currentFromAlpha = currentToAlpha;
                currentToAlpha = temp;
            }
        }

        currentAlpha = Easer.Ease(easeType, currentFromAlpha, currentToAlpha, glowTimer.t);
        SetSpriteAlpha();
    }

    void OnEnable () {
        if(startOnEnable) {
            StartAlphaGlow();
        }
    }

    public void StartAlphaGlow() {
        currentAlpha = fromAlpha;
        currentFromAlpha = fromAlpha;
        currentToAlpha = toAlpha;
        SetSpriteAlpha();
        
        glowTimer.StartTimer();
    }

    void SetSpriteAlpha() {
        Color color = sprite.color;
        color.a = currentAlpha;
        sprite.color = color;
    }
}
