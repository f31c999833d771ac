/*
 * Pooled coin pickup. On enable it starts its life timer and, when autoChangeLayer is set, sits on
 * the ignore-character layer until changeLayerTime finishes, then moves to the item layer. Any
 * trigger contact whose material is not "Projectile" or "Magnet" credits the coin to
 * BattleManager, shows a shine effect and despawns it. A finished life timer despawns it
 * uncollected.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	public SpawnObject spawnObject;
	public Timer life; //Always necessary

	public Timer changeLayerTime; //Always necessary
	
	public int value = 1;

	public tk2dSprite sprite; //Always necessary
	public tk2dSpriteAnimator spriteAnimator; //Always necessary
	
	public bool autoChangeLayer = true;
	public string ignoreCharacterLayer = "IgnoreCharacter";
	public string itemLayer = "Item";
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Once the timer has finished, the layer is reassigned every frame, not just once.
		if (autoChangeLayer) {
			changeLayerTime.UpdateTimer();
			if (changeLayerTime.isFinished) {
				gameObject.layer = LayerMask.NameToLayer(itemLayer);
			}
		}
		
		life.UpdateTimer();
		
		if (life.isFinished) {
			spawnObject.Despawn();
		}
	}
	
	void OnEnable () {
		if (autoChangeLayer) {
			gameObject.layer = LayerMask.NameToLayer(ignoreCharacterLayer);
			
			changeLayerTime.StartTimer();
		}
		
		life.StartTimer();
	}
	void OnDisable () {
        spawnObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void OnTriggerEnter2D (Collider2D other) {
		Get (other);
    }

    /// <summary>
    /// Stay also collects, so a coin that was already overlapping a collider is still picked up.
    /// </summary>
    void OnTriggerStay2D (Collider2D other) {
		Get(other);
    }

	void Despawn () {
		spawnObject.Despawn();
		spawnObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}

	void Get (Collider2D other) {
        if (other.sharedMaterial != null) {
            if (other.sharedMaterial.name == "Projectile")
            {
                return;
            }

			if (other.sharedMaterial.name == "Magnet")
			{
				return;
			}
        }

        Singleton<BattleManager>.instance.GetCoin (this);

		BattleManager.battleEffectFactory.SetCoinShine(transform.position);

		Despawn ();

		gameObject.layer = LayerMask.NameToLayer(ignoreCharacterLayer);
	
		if (autoChangeLayer) {
			gameObject.layer = LayerMask.NameToLayer(ignoreCharacterLayer);
		}
	}
}
