/*
 * Sets up a freshly spawned particle object. It writes Rigidbody2D gravity and rotation lock, then
 * uses CustomUtility.Choose on the sprite weights to pick one entry, and pushes life, sprite,
 * animation and ease times into the object's SimpleParticle and easers. Set returns false for a
 * null object or an empty sprites list, and true otherwise.
 */
using UnityEngine;
using System.Collections.Generic;

public class ParticleSetter : SpawnSetter {
	
	[System.Serializable]
	public class Sprite {
		public string spriteName;
		public string animationName;
		public tk2dSpriteCollectionData collection;
		public tk2dSpriteAnimation library;
		public bool animationCompleteKill;
		public float weight;
	}
	
	public List<Sprite> sprites;
	
	public float life = 1.0f;
	public float lifeMax;
	public float lifeMin;
	public bool useRigidbody2D;
	public float gravityScale = 1.0f;
	public bool fixedAngle;
	public bool useVelocityAngle;
	
	public EaserEase easeColor;
	public EaserEase easeScale;
	
	void Start () {
	
	}
	
	void Update () {
	
	}
	
	public override bool Set(GameObject go)
	{
		if (go == null) return false;
		
		go.GetComponent<Rigidbody2D>().gravityScale = gravityScale;
		go.GetComponent<Rigidbody2D>().fixedAngle = fixedAngle;
		
		if (sprites == null || sprites.Count == 0) return false;
		
		// Weights sit at the same positions as sprites, so the index that Choose returns selects
		// the matching entry.
		float[] chanceArr = new float[sprites.Count];
		for (int i=0;i<chanceArr.Length;i++)
		{
			chanceArr[i] = sprites[i].weight;
		}
		Sprite sprite = sprites[CustomUtility.Choose(chanceArr)];
		
		var particle = go.GetComponent<SimpleParticle>();
		if (particle != null)
		{
			particle.animationName = sprite.animationName;
			// The result is base life plus a random offset: with life 1, lifeMin -0.2 and lifeMax
			// 0.3 it lies between 0.8 and 1.3.
			particle.life = life+Random.Range(lifeMin,lifeMax);
			particle.useRigidbody2D = useRigidbody2D;
			particle.useVelocityAngle = useVelocityAngle;
			particle.animationCompleteKill = sprite.animationCompleteKill;
			// Called after useRigidbody2D is copied because Initialize reads that flag; when it is
			// false, Initialize overrides the gravityScale and fixedAngle written above.
			particle.Initialize();
			var tk2dsp = particle.sprite;
			if (tk2dsp != null && sprite.spriteName != string.Empty)
			{
				if (sprite.collection == null)
				{
					tk2dsp.SetSprite(sprite.spriteName);
				}
				else
				{
					tk2dsp.SetSprite(sprite.collection, sprite.spriteName);
				}
			}
			var animator = particle.animator;
			if (animator != null)
			{
				if (sprite.animationName != string.Empty)
				{
					if (sprite.library == null)
					{
						animator.PlayFromFrame(sprite.animationName,0);
					}
					else
					{
						animator.Library = sprite.library;
						animator.PlayFromFrame(sprite.animationName,0);
					}
				}
				else
				{
					animator.Stop();
				}
			}
		}
		
		var easer = go.GetComponent<EaserTk2dSpriteColor>();
		
		if (easer != null)
		{
			easer.easeType = easeColor;
			// The ease time matches the particle's randomized life so the fade lasts as long as
			// the particle; without a SimpleParticle, the base life is used.
			easer.time = particle != null ? particle.life : life;
			easer.StartEase(0f);
		}
		
		var easerScale = go.GetComponent<EaserScale>();
		
		if (easerScale != null) {
			easerScale.easeType = easeScale;
			// The start scale comes from this setter's own transform, not from the spawned
			// object's.
			easerScale.from = transform.localScale;
			easerScale.time = particle != null ? particle.life : life;
			easerScale.StartEase(0f);
		}
			
		
		return true;
	}
	
	public override bool LateSet(GameObject go)
	{
		return true;
	}
	
	
}
