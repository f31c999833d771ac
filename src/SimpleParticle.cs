/*
 * Runs a short-lived sprite particle. It counts life down each frame and can turn to face its
 * Rigidbody2D velocity. It despawns through SpawnObject when life runs out or, with
 * animationCompleteKill set, when its animation completes.
 */
using UnityEngine;

public class SimpleParticle : MonoBehaviour {
	
	public bool useRigidbody2D;
	public tk2dSprite sprite;
	public tk2dSpriteAnimator animator;
	public string animationName;
	public bool useVelocityAngle;
	public float angleOffset;
	public bool animationCompleteKill;
	public float life = 1.0f;
	
	public bool isDead = false;
	
	public void Initialize () {
		isDead = false;
		GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		if (!useRigidbody2D) 
		{
			GetComponent<Rigidbody2D>().gravityScale = 0.0f;
			GetComponent<Rigidbody2D>().fixedAngle = true;
		}
	}
	
	void Start () {
		if (animator != null)
		{
			animator.AnimationCompleted += HandleAnimationCompleted;
		}
	}

	void HandleAnimationCompleted (tk2dSpriteAnimator animator, tk2dSpriteAnimationClip clip)
	{
		if (animationCompleteKill)
		{
			Kill();
		}
	}
	
	void Update () {
		if (isDead) return;
		
		if (useVelocityAngle)
		{
			Vector2 vec = GetComponent<Rigidbody2D>().velocity.normalized;
			float x = vec.x;
			float y = vec.y;
			float angle = Mathf.Atan2(y,x) * Mathf.Rad2Deg;
			// A velocity of (0, 1) gives Atan2(1, 0) = 90 degrees, plus angleOffset, about the z
			// axis.
			transform.rotation = Quaternion.AngleAxis(angle+angleOffset,Vector3.forward);
		}
		
		life -= Time.deltaTime;
		if (life < 0) Kill();
	
	}
	
	public void Kill()
	{
		// The isDead guard stops expiry and animation completion from both despawning; life goes
		// back to 1 because Initialize leaves it alone.
		if (isDead) return;
		
		isDead = true;
		life = 1.0f;
		
		var so = GetComponent<SpawnObject>();
		if (so != null)
		{
			so.Despawn();
		}
	}
}
