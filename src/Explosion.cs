/*
 * Drives an explosion's visuals from its Projectile's t value. When enabled, the sprite's scale
 * and alpha are eased between their start and end values. The circle collider's radius is set to
 * currentRadius on enable and again every frame.
 */
using UnityEngine;

public class Explosion : MonoBehaviour {
	public float radius;
	public float currentRadius;
    public CircleCollider2D circleCollider2D; //Always necessary
    public Projectile projectile; //Always necessary
	public tk2dSprite sprite; //Always necessary

	// Sprite scale
	public bool spriteScale;
	public EaserEase scaleEaseType;
	public float startScale = 0f;
	public float endScale = 1f;

	// Sprite color
	public bool colorSprite;
	public EaserEase colorEaseType;
	public float startAlpha = 0f;
	public float endAlpha = 1f;

	// Use this for initialization
	void Start () {
	
	}

	void OnEnable () {
		if (spriteScale) {
			// Resetting on enable means a reused pooled explosion shows its start scale and alpha
			// before its first Update.
			sprite.scale = new Vector3(startScale, startScale, 1f);
		}

		if (colorSprite) {
			Color spriteColor = sprite.color;
			spriteColor.a = startAlpha;
			sprite.color = spriteColor;
		}

		circleCollider2D.radius = currentRadius;
	}
	
	// Update is called once per frame
	void Update () {
		// Sprite scale
		if (spriteScale) {
			// The ease is given projectile.t, so the scale follows the projectile's own progress
			// rather than a timer kept here.
			float scaleValue = Easer.Ease(scaleEaseType, startScale, endScale, projectile.t);
			sprite.scale = new Vector3(scaleValue, scaleValue, 1f);
		}

		// Sprite color
		if (colorSprite) {
			Color spriteColor = sprite.color;
			spriteColor.a = Easer.Ease(colorEaseType, startAlpha, endAlpha, projectile.t);
			sprite.color = spriteColor;
		}

		circleCollider2D.radius = currentRadius;
	}
}
