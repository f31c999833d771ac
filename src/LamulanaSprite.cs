/*
 * Drives the Lamulana character's tk2d animations from the player's motor. Each frame it picks a
 * jump, walk or idle clip, suffixed _left or _right from the player's facing. It skips this while
 * an action plays or the motor is not controlled. Attack plays an attack clip and stores caller
 * callbacks. The animator's completion and frame-event handlers forward to those callbacks, and
 * completion also ends the action so the movement clips resume.
 */
using UnityEngine;

public class LamulanaSprite : MonoBehaviour {

    public Lamulana lamulana;
    public CharacterBehavior player;
    public CharacterMotor motor;
	
	public tk2dSprite sprite;
	public tk2dSpriteAnimator animator;
	public string currentAnimationName;
	
	public BlinkObject blink;

    System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> animationCompleted;
	System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> animationEventTriggered;

	public bool isAction;

    [SerializeField]
	bool _isVisible;
	/// <summary>
	/// Hiding sets the tint to Color.clear instead of disabling the object, so the animator keeps
	/// running while invisible.
	/// </summary>
	public bool isVisible {
		set {
			_isVisible = value;

			if(_isVisible) {
				sprite.color = Color.white;
			} else {
				sprite.color = Color.clear;
			}
		}
		get {
			return _isVisible;
		}
	}

	/// <summary>
	/// isAction is cleared before the callback runs, so the callback already sees the sprite free
	/// for movement clips.
	/// </summary>
	void HandheldAnimationCompleted (tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip)
    {
		isAction = false;

		if(animationCompleted != null) {
			animationCompleted(caller, currentClip);
		}
	}

	void HandheldAnimationEventTriggered (tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip, int currentFrame)
    {
		if(animationEventTriggered != null) {
			animationEventTriggered(caller, currentClip, currentFrame);
		}
	}

	void Start () {
        player = Singleton<BattleManager>.instance.player;
        motor = player.motor;
        isAction = false;
		animator.AnimationCompleted += HandheldAnimationCompleted;
		animator.AnimationEventTriggered += HandheldAnimationEventTriggered;
	}

	void Update () {
		DoUpdateAnimation();
	}

    /// <summary>
    /// Without a BlinkObject, damage produces no blink and nothing fails.
    /// </summary>
    public void DamageBlink()
    {
        if(blink == null)
        {
            return;
        }

        blink.blinkTimer.time = 0.1f;
        blink.timer.time = 0.5f;
        blink.StartBlink();
    }

	/// <summary>
	/// Play clears both callbacks, so any clip started through Play drops a pending attack's
	/// callbacks. Attack therefore stores its callbacks after calling Play.
	/// </summary>
	public void Play(string name) {
		animationCompleted = null;
		animationEventTriggered = null;
		currentAnimationName = name;
		animator.Play(name);
	}

	/// <summary>
	/// Example: a player facing Left plays "attack_left"; every other facing plays "attack_right".
	/// </summary>
	public void Attack(System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> animationCompleted, System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> animationEventTriggered) {
		string direction = string.Empty;

		if(lamulana.player.motor.direction == Direction.Left) {
			direction = "_left";
		} else {
			direction = "_right";
		}

		string ani = "attack" + direction;

		Play(ani);
		isAction = true;
		this.animationCompleted = animationCompleted;
		this.animationEventTriggered = animationEventTriggered;
	}

	/// <summary>
	/// Priority order: an uncontrolled motor or a running action leaves the current clip alone.
	/// After that, a jump wins over walking, and any nonzero moveVelocity counts as walking. Play
	/// is called every frame, even when the clip has not changed.
	/// </summary>
	void DoUpdateAnimation() {
		if(!motor.isControlled) {
			return;
		}

		if(isAction) {
			return;
		}

		string direction = string.Empty;

		if(lamulana.player.motor.direction == Direction.Left) {
			direction = "_left";
		} else {
			direction = "_right";
		}
		
		if(motor.isJump) {
			Play("jump" + direction);
			return;
		}

		if(motor.moveVelocity != Vector2.zero) {
			Play("walk" + direction);
		} else {
			Play("idle" + direction);
		}
	}
}
