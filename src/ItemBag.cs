/*
 * Pooled item bag that falls at speed until its y is below 2. It despawns when life finishes, or
 * when touched by a collider with the same tag whose material is not Projectile or Magnet.
 * Collection hands the bag, with its type, value and itemID, to BattleManager.GetItemBag.
 */
using UnityEngine;

public class ItemBag : MonoBehaviour {
	public SpawnObject spawnObject; //Always necessary

	public Timer life; //Always necessary

	public int type;

	public int value = 1;
	public float speed = 1f;
	
	/// <summary>
	/// Stays -1 unless a spawner sets it; ItemBagSpawn copies its own itemID here.
	/// </summary>
	public int itemID = -1;
	
	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		Vector3 position = transform.position;
		if (position.y >= 2f) {
			position.y -= speed * Time.deltaTime;
			transform.position = position;
		}

		life.UpdateTimer();
		
		if (life.isFinished) {
			spawnObject.Despawn();
		}
	}
	
	void OnEnable () {
		life.StartTimer();
	}
	void OnDisable () {
        spawnObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }

    void OnTriggerEnter2D (Collider2D other) {
        Get (other);
    }

    void OnTriggerStay2D (Collider2D other) {
        Get(other);
    }

    void Get (Collider2D other) {
        if (other.tag != tag) {
            return;
        }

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
		
        BattleManager.GetItemBag (this);

		spawnObject.Despawn ();
        spawnObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}
}
