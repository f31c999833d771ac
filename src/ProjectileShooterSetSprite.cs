/*
 * Chooses a SpriteData entry by weight and applies it to each projectile that projectileShooter
 * spawns. Every tk2dSprite in the projectile gets a color, an optional angle and a scale, then
 * either an animation or a static sprite. With onShootSetData the entry is chosen once per shot in
 * HandleOnShoot, so all projectiles of that shot share it; otherwise each projectile chooses its
 * own.
 */
using UnityEngine;

public class ProjectileShooterSetSprite : MonoBehaviour {

	public bool setAngle;
	public Vector3 scale = Vector3.one;
	public float angle;
	public bool flipX;
	public bool randomFlipX;
	public Color spriteColor = Color.white;
	//setdata
	public bool onShootSetData = true;

	public ProjectileShooter projectileShooter;
	public tk2dSpriteCollectionData collection;
	public tk2dSpriteAnimation spriteAnimation;

	public SpriteData[] spriteData;
	private SpriteData data;

	/// <summary>
	/// A single entry is returned without reading weights; otherwise the weights go to
	/// CustomUtility.Choose, whose returned index picks the entry.
	/// </summary>
	private SpriteData GetData() {
		if (spriteData.Length == 1) {
			return spriteData [0];
		}

		float[] weights = new float[spriteData.Length];
		for (int i = 0; i < weights.Length; i++) {
			weights [i] = spriteData [i].weight;
		}

		return spriteData [CustomUtility.Choose (weights)];
	}

	void Start () {
		if (projectileShooter != null) {
			projectileShooter.OnShoot += HandleOnShoot;
			projectileShooter.OnSpawnProjectile += HandleOnSpawnProjectile;
		}
	}



	void HandleOnShoot () {
		if (onShootSetData) {
			data = GetData ();
		}
	}

	void HandleOnSpawnProjectile (Projectile projectile) {
		DoSetSprite (projectile);
	}

	void DoSetSprite (Projectile projectile) {

		if (onShootSetData == false) {
			data = GetData ();
		}
		// Passing true also gathers inactive children.
		tk2dSpriteAnimator[] anims = projectile.GetComponentsInChildren<tk2dSpriteAnimator> (true);
		tk2dSprite[] sprites = projectile.GetComponentsInChildren<tk2dSprite> (true);


		foreach (var anim in anims) {
			anim.Stop ();
			// An empty animationName leaves the animator stopped; the entry's own library takes
			// priority over this component's.
			if (data.animationName != string.Empty) {
				//play animation
				if (data.spriteAnimation != null) {
					anim.Library = data.spriteAnimation;
				}
				else {
					anim.Library = spriteAnimation;
				}

				anim.Play (data.animationName);
			}
		}

		foreach (var sprite in sprites) {
			sprite.color = spriteColor;
			if (setAngle) {
				sprite.transform.localEulerAngles = new Vector3 (0, 0, angle);
			}
			Vector3 scale = this.scale;

			// Inverse projectiles are mirrored; flipX below mirrors the result again.
			if (projectile.inverse) {
				scale.x = scale.x * -1;
			}

	
			if (flipX) {
				scale.x = -scale.x;
			}

			if (randomFlipX && CustomUtility.RandomBoolean ()) {
				scale.x = scale.x * -1;
			}

			sprite.transform.localScale = scale;


			if (data.animationName != string.Empty) {
				continue;
			}

			//ignore animator sprite
			if (data.collection != null) {
				sprite.SetSprite (data.collection, data.name);
			} else {
				sprite.SetSprite (collection, data.name);
			}


		}
	}

	void Update () {

	}

	[System.Serializable]
	public class SpriteData {
		public string name;

		public tk2dSpriteCollectionData collection;

		public string animationName;
		public tk2dSpriteAnimation spriteAnimation;
		public float weight;
	}
}
