/*
 * Places a ProjectileShooter over columns of a field row and shoots. Fire starts at a column, then
 * each time delay finishes it steps addValue columns in direction and shoots again. This stops
 * when timer finishes (if its time is nonzero) or otherwise when fireCounter finishes, and the
 * pooled object is then despawned. AutoFire instead tracks the column under shooter.shooter,
 * jumping there or, with smoothAutoFire, stepping toward it, and has no stop condition here.
 */
using UnityEngine;

public class FieldShooter : MonoBehaviour {
	public ProjectileShooter shooter;
	
	public bool fire;
	public bool bothSides;

	public Timer timer;

	public Timer delay;
	public Timer delayTimer;
	public Counter fireCounter;

	public int length = 10;
	public int addValue = 1;

	public Direction direction = Direction.Left;

	public bool inverse;

	[SerializeField]
	private int _currentIndex;

	private int startIndex;

    [SerializeField]
    private SpawnObject spawnObject;

    public int currentIndex {
		get {
			return _currentIndex;
		}

		// Out-of-range values clamp, so a sweep that runs past an edge keeps firing at the edge
		// column; with length 10, a value of 12 is stored as 9.
		set {
			_currentIndex = value;
			
			if (value < 0) {
				_currentIndex = 0;
			} else if (value >= length) {
				_currentIndex = length - 1;
			}
		}
	}

	public Vector2 offset;
	public int fieldOffset;

	public bool useTimer {
		get {
			return timer.time != 0f;
		}
	}

    public bool shoot;

	public bool autoFire;

	public bool smoothAutoFire;

	/// <summary>
	/// Maps a world x to a column by truncating x / offset.x and subtracting fieldOffset; for
	/// example, x 3.4, offset.x 1 and fieldOffset 2 give column 1.
	/// </summary>
	public int GetIndex (float x) {
		return (int)(x / offset.x) - fieldOffset;
	}

	public void AutoFire (float x) {
        Fire (GetIndex(x));

		autoFire = true;
	}

	public void Fire (float x, Direction direction) {
		Fire (GetIndex(x));
		this.direction = direction;
	}

	public void Fire (int index) {
		fire = true;
		currentIndex = index;
		startIndex = index;

		fireCounter.Reset ();
		Shoot ();

		delay.StartTimer ();

		if (useTimer) {
			timer.StartTimer ();
        }
	}

	void Awake () {
	}

	void HandleOnRemoveProjectile (Projectile obj) {
    }

	void Finish () {
		fire = false;

        if (spawnObject != null)
        {
            spawnObject.Despawn();
        }
    }

	// Use this for initialization
	void Start () {
    }

    void OnEnable () {
		transform.localPosition = Vector3.zero;
	}
	
	// Update is called once per frame
	void Update () {
		if (autoFire) {
			Vector3 position = shooter.shooter.transform.position;

			delay.UpdateTimer();

			if (delay.isFinished) {
				int index = GetIndex(position.x);

				if (smoothAutoFire) {
					if (index != currentIndex) {
						if (index < currentIndex) {
							currentIndex -= addValue;
						} else {
							currentIndex += addValue;
						}
					}
				} else {
					currentIndex = index;
				}

				Shoot();
				delay.StartTimer();
			}
		} else if (fire) {
			delay.UpdateTimer();

			if (delay.isFinished) {
				if (direction == Direction.Left) {
					currentIndex -= addValue;
				} else {
					currentIndex += addValue;
				}

				Shoot();
				delay.StartTimer();
			}

			if (useTimer) {
				timer.UpdateTimer();

				if (timer.isFinished) {
					Finish ();
				}
			} else {
				if (fireCounter.isFinished) {
					Finish ();
				}
			}
		}
	}
	
	void Shoot () {
		Shoot (currentIndex);

		// The mirror shot goes the opposite way from startIndex by the number of shots so far; for
		// example, start 5, direction Left and counter 2 give column 7.
		if (bothSides && fireCounter.counter != 0) {
			int index = startIndex;
			
			if (direction == Direction.Left) {
				index += fireCounter.counter;
			} else {
				index -= fireCounter.counter;
			}

			Shoot (index);
		}

		fireCounter.Add (1);
	}

	void Shoot (int index) {
		if (index < 0) {
			index = 0;
		} else if (index >= length) {
			index = length - 1;
		}
		
		// Finds the column centre: start at the field's left edge, shift by fieldOffset columns,
		// go back half a column, then forward index columns. For example, offset.x 1, fieldOffset
		// 0 and index 2 put the shooter 1.5 right of the edge.
		Vector3 position = BattleManager.fieldLeftSide;
		position.x += offset.x * fieldOffset;
		position.x -= offset.x / 2f;
		position.x += offset.x * index;
		position.y += offset.y;
		position.z = shooter.transform.position.z;

		shooter.transform.position = position;
		shooter.inverse = inverse;

		shooter.Shoot (false);
	}
}
