/*
 * Fades and scales a sprite over timer, easing colour from fromColor to toColor and scale from
 * fromScale to toScale by timer.t each frame. When the timer finishes, it kills its projectile if
 * one is set, otherwise it despawns its pooled object. StartSmoke restarts the timer, applies the
 * first frame and plays the animator.
 */
using UnityEngine;

public class Smoke : MonoBehaviour {
	public SpawnObject spawnObject;

	public Color fromColor = Color.white;

	public Color toColor = new Color(1f, 1f, 1f, 0f);
	public Timer timer;
	public EaserEase colorEaseType;

	public Color currentColor = Color.white;
	
	public float fromScale = 1f;
	public float toScale = 1f;
	public EaserEase scaleEaseType;
	public float currentScale = 1f;

	public tk2dSprite sprite;
	public tk2dSpriteAnimator spriteAnimator;

	public Projectile projectile;
	
	void Awake () {
	
	}
	
	void HandleOnSpawn () {
		
	}
	
	public void StartSmoke () {
		StartTimer();
	}
	
	// Use this for initialization
	void Start () {
	
	}

	void DoSetColor () {
		currentColor = Easer.EaseColor(colorEaseType, fromColor, toColor, timer.t);
		sprite.color = currentColor;
	}

	void DoSetScale () {
		currentScale = Easer.Ease(scaleEaseType, fromScale, toScale, timer.t);
		sprite.scale = new Vector3(currentScale, currentScale, 1f);
	}

	void StartTimer () {
		timer.StartTimer();

		// These presets are replaced at once by DoSetColor and DoSetScale using the restarted
		// timer's t.
		currentColor = fromColor;
		sprite.scale = new Vector3(fromScale, fromScale, 1f);

		DoSetColor();
		DoSetScale();
		spriteAnimator.Play();
	}
	
	// Update is called once per frame
	void Update () {
		timer.UpdateTimer();
		DoSetColor();
		DoSetScale();

		if (timer.isFinished) {
			if (projectile != null) {
				projectile.Kill(Projectile.EventType.Kill);
			} else {
				spawnObject.Despawn();
			}
		}
	}
}
