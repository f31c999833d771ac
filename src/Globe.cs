/*
 * Pooled pickup that sinks at speed until its y drops below 2 and spins globeCircle at
 * rotationSpeed degrees per second. It despawns when life finishes or when it is collected, and
 * collecting reports it to BattleManager. A one-second timer bumps lossCounter, so totalLoss grows
 * by loss for each second since the last enable.
 */
using UnityEngine;

public class Globe : MonoBehaviour {
	public SpawnObject spawnObject;

	public Timer life;

	public float loss;

	[SerializeField]
	private int lossCounter;

	public GameObject globeCircle;
	public float rotationSpeed;
	
	public int value = 1;
	public float speed = 1f;
	
	private Timer oneSeconds;
	
	
	/// <summary>
	/// For example, loss 0.5 after three seconds gives 1.5; the value is recomputed on each read.
	/// </summary>
	public float totalLoss {
		get {
			return loss * lossCounter;
		}
	}

	void Awake(){
		oneSeconds = new Timer();
		oneSeconds.time = 1f;
	}

	void Update () {
		Vector3 globeCircleEulerAngles = globeCircle.transform.eulerAngles;
		globeCircleEulerAngles.z += rotationSpeed * Time.deltaTime;
		globeCircle.transform.eulerAngles = globeCircleEulerAngles;
		
		Vector3 position = transform.position;
		if (position.y >= 2f) {
			position.y -= speed * Time.deltaTime;
			transform.position = position;

		}
		life.UpdateTimer();
		
		if (life.isFinished) {
			spawnObject.Despawn();
		}

        oneSeconds.UpdateTimer();

        if (oneSeconds.isFinished)
        {
            Loss();

            oneSeconds.StartTimer();
        }
    }
	
	void OnEnable () {
		globeCircle.transform.localScale = Vector3.one;

		life.StartTimer();
        oneSeconds.StartTimer();

        lossCounter = 0;
    }
	void OnDisable () {
        spawnObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
    }
	
	void Loss ()
    {
		lossCounter++;
	}

    void OnTriggerEnter2D (Collider2D other) {
        Get (other);
    }

    void OnTriggerStay2D (Collider2D other) {
        Get(other);
    }

    void Get (Collider2D other) {
        // Only colliders that share this object's tag can collect it, and of those, Projectile or
        // Magnet materials are still excluded.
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

        Singleton<BattleManager>.instance.GetGlobe (this);

		spawnObject.Despawn ();
        spawnObject.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}
}
