/*
 * Drives a battle character's tk2d sprite from its CharacterMotor. Each frame Update reapplies the
 * scale, picks the jump, walk or idle clip unless an action clip is running, then raises
 * OnUpdateSprite. Action clips started with the callback overload of Play set isAction until the
 * animator reports completion. Visibility, colour and scale are passed on to equipmentsSprites
 * when it is assigned.
 */
using System;
using UnityEngine;

public class BattleCharacterSprite : MonoBehaviour
{
    public tk2dSprite sprite;
    public tk2dSpriteAnimator animator;
    public tk2dSpriteAttachPoint attachPoint;
    public CharacterMotor motor;

    public string currentAnimationName = string.Empty;
    /// <summary>
    /// Raised with every name given to Play, including the locomotion clip chosen again each frame.
    /// </summary>
    public event Action<string> OnPlayAnimation;
    public event Action OnDodgeEffect;

    public EquipmentsSprites equipmentsSprites;

    public BlinkObject blink;
    public bool directionSprite;

    [SerializeField]
    private float _scale = 1.0f;
    /// <summary>
    /// Setting the scale applies it at once; Update also writes it to the sprite and equipment
    /// every frame.
    /// </summary>
    public float scale
    {
        get { return _scale; }
        set
        {
            _scale = value;
            sprite.scale = new Vector3(_scale, _scale, 1.0f);
        }
    }

    private bool _isVisible = true;

    /// <summary>
    /// Hiding only clears the sprite colour and keeps _color, so a colour set while hidden shows
    /// when it becomes visible again.
    /// </summary>
    public bool isVisible
    {
        get { return _isVisible; }
        set
        {
            _isVisible = value;
            if (isVisible)
            {
                sprite.color = _color;
            }
            else
            {
                sprite.color = Color.clear;
            }

            if(equipmentsSprites != null)
            {
                equipmentsSprites.isVisible = _isVisible;
            }
        }
    }

	[SerializeField]
	private Color _color = Color.white;
	public Color color
	{
		get { return _color; }
		// While hidden the value is only stored; the isVisible setter applies it later.
		set
		{
			_color = value;
			if (_isVisible)
			{
				SetColor(_color);
			}
		}
	}

	private void SetColor(Color color)
    {
        // Equipment follows the body colour when equipmentsSprites is assigned, as in the
        // isVisible setter which checks null.
        sprite.color = color;
        if (equipmentsSprites != null)
        {
            equipmentsSprites.color = color;
        }
    }

    /// <summary>
    /// While true, DoUpdateAnimation leaves the animator alone so the action clip is not replaced.
    /// </summary>
    public bool isAction;
    /// <summary>
    /// Callbacks for the current action clip; any call to Play clears them.
    /// </summary>
    private System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> animationCompleted;
    private System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> animationEventTriggered;

    public event Action OnSetSprite;
    public event Action OnUpdateSprite;

    public BoxCollider2D boxCollider2D;

    public string invincibleLayer = "Invincible";
    public string weaponSprite;
    public string shieldSprite;
    public string helmSprite;
    public string armorSprite;
    public string bootsSprite;
    public float weaponAngle;

    public string normalLayer;

    /// <summary>
    /// Does no sprite work itself, only raises OnSetSprite for its subscribers.
    /// </summary>
    public void SetSprite()
    {
        if (OnSetSprite != null)
        {
            OnSetSprite();
        }
    }

    /// <summary>
    /// The layer names are looked up on each call, so invincibleLayer and normalLayer can be
    /// changed at run time.
    /// </summary>
    public void SetInvincibleLayer()
    {
        sprite.gameObject.layer = LayerMask.NameToLayer(invincibleLayer);
    }

    public void SetNormalLayer()
    {
        sprite.gameObject.layer = LayerMask.NameToLayer(normalLayer);
    }

    public string jumpAnimationName
    {
        get
        {
            // Left variants are used only when directionSprite is set; otherwise one clip serves
            // both directions.
            if (directionSprite &&  motor.direction == Direction.Left)
            {
                return "jump_left";
            }
            return "jump";
        }
    }
    public string walkAnimationName
    {
        get
        {
            if (directionSprite && motor.direction == Direction.Left)
            {
                return "walk_left";
            }
            return "walk";
        }
    }
    public string idleAnimationName
    {
        get
        {
            if (directionSprite && motor.direction == Direction.Left)
            {
                return "idle_left";
            }
            return "idle";
        }
    }

    /// <summary>
    /// Subscribing in Awake puts the handlers in place before any Play call from other components'
    /// Start.
    /// </summary>
    void Awake()
    {
        boxCollider2D = sprite.GetComponent<BoxCollider2D>();
        animator.AnimationCompleted += HandheldAnimationCompleted;
        animator.AnimationEventTriggered += HandheldAnimationEventTriggered;
    }

    void Start()
    {
    }

    void HandheldAnimationCompleted(tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip)
    {
        // isAction is cleared before the callback runs, so the callback can start another action
        // with Play.
        isAction = false;
        if (animationCompleted != null)
        {
            animationCompleted(caller, currentClip);
        }
    }

    void HandheldAnimationEventTriggered(tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip, int currentFrame)
    {
        if (animationEventTriggered != null)
        {
            animationEventTriggered(caller, currentClip,currentFrame);
        }
    }

    void Update()
    {
        // Scale is applied first, then the animation is chosen, and subscribers of OnUpdateSprite
        // run last.
        var _scaleVec = new Vector3(_scale, _scale, 1.0f);
        sprite.scale = _scaleVec;
        if (equipmentsSprites != null)
        {
            equipmentsSprites.SetScale(_scaleVec);
        }
        DoUpdateAnimation();
        if (OnUpdateSprite != null)
        {
            OnUpdateSprite();
        }
    }

    void DoUpdateAnimation()
    {
        if (isAction)
        {
            return;
        }
        // An uncontrolled motor leaves the current clip playing.
        if (motor.isControlled == false)
        {
            return;
        }
        // Jumping wins over moving: isJump with velocity (3,0) plays the jump clip; any nonzero
        // velocity otherwise walks.
        if (motor.isJump)
        {
            Play(jumpAnimationName);
        }
        else
        {
            if (motor.moveVelocity != Vector2.zero)
            {
                Play(walkAnimationName);
            }
            else
            {
                Play(idleAnimationName);
            }
        }
    }

    public void Play(string name)
    {
        // Clearing here means a plain Play drops any pending action callbacks, while isAction
        // stays as it was.
        animationCompleted = null;
        animationEventTriggered = null;

        currentAnimationName = name;
        animator.Play(name);
        if (OnPlayAnimation != null)
        {
            OnPlayAnimation(name);
        }
    }

    public void Play(string name, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> animationCompleted, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> animationEventTriggered)
    {
        // Must run before the fields are set, because Play clears the callbacks; the other order
        // would lose them.
        Play(name);
        isAction = true;
        this.animationCompleted =  animationCompleted;
        this.animationEventTriggered = animationEventTriggered;
    }
    
    /// <summary>
    /// Ends an action at once without calling its completion callback and switches straight back to
    /// the locomotion clip.
    /// </summary>
    public void Stop()
    {
        isAction = false;
        animator.Stop();
        DoUpdateAnimation();
    }

    /// <summary>
    /// Uses a blink step of 0.1 over a total of 0.5; WarpBlink lasts 1.0. Both do nothing while
    /// hidden.
    /// </summary>
    public void DamageBlink()
    {
        if(isVisible == false)
        {
            return;
        }
        blink.blinkTimer.time = 0.1f;
        blink.timer.time = 0.5f;
        blink.StartBlink();
    }

    public void WarpBlink()
    {
        if (isVisible == false)
        {
            return;
        }
        blink.blinkTimer.time = 0.1f;
        blink.timer.time = 1.0f;
        blink.StartBlink();
    }

    /// <summary>
    /// Skipped while hidden, so a blink running at that time is not finished here.
    /// </summary>
    public void StopBlink()
    {
        if (isVisible == false)
        {
            return;
        }
        blink.Finish();
    }

    /// <summary>
    /// Only raises OnDodgeEffect; subscribers draw the effect.
    /// </summary>
    public void DodgeEffect()
    {
        if (OnDodgeEffect != null)
        {
            OnDodgeEffect();
        }
    }

}
