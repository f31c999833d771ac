/*
 * A Unity component holding the per-object movement state that MovementsEvent reads and writes:
 * angles, velocity, target, orbit values and timers. Awake links the Movements container back to
 * this object. Start registers with the manager and adds a default "Angle" event when the list is
 * empty. Update advances movements every frame and drops targets that become inactive.
 * SetMevementsData loads named data and can call StartMovements, which resets velocity and angles
 * and installs the closest-target search.
 */
using System;
using UnityEngine;


public class MovementsObject : MonoBehaviour {
	public string movementsName;
	public float angle;
	public float toAngle;
	/// <summary>
	/// The direction of travel. lookAngle is the facing, which can differ when lookAt is off.
	/// </summary>
	public float moveAnagle;
	public float lookAngle;
	public Vector3 velocity;

	public Transform target;
	public Vector3 targetPosition;
	public Vector3 centerPosition;
	public float rotation;
	public float distance;
	public bool inverse;
	public bool movementInverseX;
	public bool movementInverseY;
	public bool onceSetTargetPosition;

	/* 
	 * timerにタイマーを設定する 
	 * 移動開始のタイマーはdelayになっている
	 * */
	public Movements movements;
	/// <summary>
	/// Only assigned in StartMovements, so StartMovements must run before SearchClosestTarget is
	/// called.
	/// </summary>
	public Func<float, Transform> searchClosestTarget;
	public Transform client;
	public tk2dSprite sprite;

	//wavemove
	public Timer rotationTimer;
	//distance
	public Timer distanceTimer;
	//orbit
	public Timer orbitTimer;
	//scaling
	public Timer scalingTimer;
	public Vector2 fromScale;
	//Acceleration
	public Timer accelerateTimer;
	public Timer accelerateDelay;
	public float accelerate;
	public float speedScale = 1;

	//global
	public float gravity {
		get {
			return MovementsManager.instance.gravity;
		}
	}

	public Timer timer {
		get {
			return movements.timer;
		}
	}
	
	public static Movements.Data GetMevementsData(string movementsName) {
		return BattleManager.instance.movementsData.GetData(movementsName);
	}

	public void SetMevementsData(string movementsName, bool setToStart = false) {
		Movements.Data movementsData = GetMevementsData(movementsName);
		// An unknown name returns without changing anything.
		if(movementsData == null) return;
		this.movementsName = movementsName;
		SetMevementsData(movementsData, setToStart);
		// The bounce flags are reset only by this by-name overload, after the data has been
		// applied.
		movementInverseX = false;
		movementInverseY = false;
	}
	
	public void SetMevementsData(Movements.Data movementsData, bool setToStart = false) {
		this.movementsName = movementsData.name;
		movements.data = movementsData;
		BattleManager.instance.movementsData.SetMevementsData(movements);
		if(setToStart) {
			StartMovements();
		}
	}

	public void SetTarget(Transform target) {
		if(target == null) {
			this.target = null;
			this.targetPosition = Vector3.zero;
		} else {
			this.target = target;
			this.targetPosition = target.transform.position;
		}
	}

	void Awake() {
		movements.movementsObject = this;
	}

	void Start() {
		MovementsManager.instance.AddObject(this);
		if(movements.list.Count == 0) {
			MovementsEvent movementsEvent = new MovementsEvent("Angle");
			movements.list.Add(movementsEvent);
		}
	}

	void Update() {		
		movements.Update();
		// Clearing an inactive target lets Homing and Orbit search for a new one on a later frame.
		if(target != null && !target.gameObject.activeInHierarchy)
			target = null;
	}

	public void SetAngle(float angle) {
		this.angle = angle;
		this.moveAnagle = angle;
		this.lookAngle = angle;
	}

	public void StartMovements() {
		velocity = Vector3.zero;
		searchClosestTarget = SearchClosestTarget2D;
		lookAngle = angle;
		moveAnagle = angle;
		movements.Start();
	}

	public void SearchClosestTarget(float radius) {
		target = searchClosestTarget(radius);
	}

	Transform SearchClosestTarget2D(float radius) {
		VersusManager.Data foeData = VersusManager.instance.GetFoeData(tag);
		Vector3 position = transform.position;
		Collider2D[] colliders = Physics2D.OverlapCircleAll(position, radius, foeData.foeLayer);
		Transform closestTarget = null;
		// The search starts at radius, so a hit counts only if it is strictly closer than radius.
		float closestDistance = radius;
		foreach(var hit in colliders) {
			// Skips hits with the same tag or layer, any part of a projectile, and anything whose
			// tag is not the foe tag.
			if(tag == hit.tag) continue;
			if(gameObject.layer == hit.gameObject.layer) continue;
			if(hit.gameObject.GetComponentInParent<Projectile>() != null) continue;
			if(foeData.foeTag != hit.tag) continue;
			CharacterBehavior characterBehavior = hit.GetComponent<CharacterBehavior>();
			Vector3 targetPosition = hit.transform.position;
			if(characterBehavior != null)
				targetPosition = characterBehavior.dropPoint;
			// The distance is measured to the dropPoint when the hit has a CharacterBehavior,
			// matching where Homing aims.
			float distance = Vector3.Distance(targetPosition, position);
			if(distance < closestDistance) {
				closestTarget = hit.transform;
				closestDistance = distance;
			}
		}
		return closestTarget;
	}
}
