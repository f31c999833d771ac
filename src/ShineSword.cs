/*
 * Moves a sword projectile through eased phases, each driven by a pair of flags that Update
 * checks. StartShineSword drops the sword from height 8.5 to 2.8 over 0.6 s above a given position
 * and then waits 3 s. StartOutSword then sends it spinning 2 units past the field edge on the
 * player's side over 3 s, and despawns it. Rolling spins the sprite a full turn in 1 s. Charge
 * dashes to each living enemy's recorded position in turn, 0.25 s per target. Each phase restarts
 * the shared timer when it begins, and OnDisable clears every flag so a reused sword starts idle.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShineSword : MonoBehaviour {

	public CharacterBehavior characterBehavior;
	public CharacterState state;

	public Projectile projectile;
	[SerializeField]
	SpawnObject spawnObject;
	[SerializeField]
	tk2dSprite sprite;

	Vector3 from = Vector3.zero;
	Vector3 to = Vector3.zero;

	bool startSword;
	bool finishStartSword;
	bool rolling;
	bool finishRolling;
	float startAngle = 0;

	bool outSword;
	bool finishOutSword;
	bool waitSword;
	public Timer timer;
	public Timer wait;
	public Timer rotationTimer;

	public Direction direction = Direction.Left;

	bool charge;
	bool finishCharge;
	int targetIndex;
	Vector3 chargeStartPosition = Vector3.zero;
	Vector3 chargeTargetPosition = Vector3.zero;
	public List<Vector3> targetList;

	/// <summary>
	/// The state named by stateName is looked up once and copied into the projectile's state.
	/// </summary>
	void Start() {
		state = Singleton<BattleManager>.instance.stateData.GetSkillData(stateName);
		projectile.state.Set(state);
	}
	
	/// <summary>
	/// Each pair of flags means "running and not yet finished"; each phase method sets both flags
	/// when it ends.
	/// </summary>
	void Update() {
		if(rolling && !finishRolling) {
			Rolling();
		}

		if(startSword && !finishStartSword) {
			StartSword();
		}

		if(charge && !finishCharge) {
			Charge();
		}

		if(outSword && !finishOutSword) {
			OutSword();
		}
	}

	void OnDisable() {
		startSword = false;
		finishStartSword = false;
		waitSword = false;
		rolling = false;
		finishRolling = false;
		charge = false;
		finishCharge = false;
		outSword = false;
		finishOutSword = false;
		timer.Finish();
	}

	void StartRolling() {
		rolling = true;
		finishRolling = false;
		timer.time = 1.0f;
		timer.StartTimer();
		// The spin is added to the starting angle: starting at 180 degrees, the sprite ends at
		// 540, which looks the same as 180.
		startAngle = sprite.transform.eulerAngles.z;
	}

	void Rolling() {
		timer.UpdateTimer();
		// InSine easing makes the spin start slowly and move fastest at the end.
		float v = Easer.Ease(EaserEase.InSine, 0.0f, 360.0f, timer.t);
		Vector3 euler = sprite.transform.eulerAngles;
		euler.z = startAngle + v;
		sprite.transform.eulerAngles = euler;
		
		if(timer.isFinished) {
			rolling = false;
			finishRolling = true;
		}
	}

	void StartCharge() {
		charge = true;
		finishCharge = false;
		targetIndex = 0;
		// Targets are positions captured at this moment, so enemies that move later are not
		// followed. Dead enemies are skipped, and with no living enemy the charge ends at once.
		targetList = new List<Vector3>();

		foreach(var v in Singleton<BattleManager>.instance.enemys) {
			if(v.isDead) {

			} else {
				targetList.Add(v.transform.position);
			}
		}

		if(targetList.Count == 0) {
			charge = false;
			finishCharge = true;
			return;
		}

		chargeStartPosition = transform.position;
		chargeTargetPosition = targetList[0];

		var dir = chargeTargetPosition - chargeStartPosition;
		dir.Normalize();
		// Atan2 gives the heading's angle from +x; subtracting 90 turns the sprite's local up
		// toward it. Example: a target straight to the right gives 0 - 90 = -90 degrees.
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90.0f;

		sprite.transform.eulerAngles = new Vector3(0, 0, angle);

		timer.time = 0.25f;
		timer.StartTimer();
	}

	/// <summary>
	/// The timer restarts before the bounds check. After the last target both flags mark the charge
	/// as ended, and the sword stays at that target.
	/// </summary>
	void NextCharge() {
		timer.time = 0.25f;
		timer.StartTimer();
		targetIndex++;

		if(targetIndex >= targetList.Count) {
			charge = false;
			finishCharge = true;
			return;
		}

		chargeStartPosition = transform.position;
		chargeTargetPosition = targetList[targetIndex];

		var dir = chargeTargetPosition - chargeStartPosition;
		dir.Normalize();
		float angle = Mathf.Atan2(dir.y, dir.x) * Mathf.Rad2Deg - 90.0f;

		sprite.transform.eulerAngles = new Vector3(0, 0, angle);
	}

	void Charge() {
		timer.UpdateTimer();
		// Each leg starts from where the sword stood when the leg began, which is the previous
		// target.
		Vector3 pos = Easer.EaseVector3(EaserEase.InOutBack, chargeStartPosition, chargeTargetPosition, timer.t);
		transform.position = pos;
		
		if(timer.isFinished) {
			NextCharge();
			return;
		}
	}

	/// <summary>
	/// Two stages share the startSword flags. First comes the drop on timer, then the 3 s hold on
	/// wait once waitSword is set. When wait expires, control passes to StartOutSword.
	/// </summary>
	void StartSword() {
		if(waitSword) {
			wait.UpdateTimer();
			
			if(wait.isFinished) {
				startSword = false;
				finishStartSword = true;
				StartOutSword();
			}

			return;
		}
			
		timer.UpdateTimer();
		Vector3 pos = Easer.EaseVector3(EaserEase.InOutBack, from, to, timer.t);
		transform.position = pos;
		
		if(timer.isFinished) {
			wait.time = 3;
			wait.StartTimer();
			waitSword = true;
		}
	}

	void StartOutSword() {
		var player = Singleton<BattleManager>.instance.player;

		float x;
		x = transform.position.x;

		// Example: with the player at x 3 and the sword at x 6, the direction is Left, so the
		// sword leaves on the player's side.
		if(player.transform.position.x < x) {
			direction = Direction.Left;
		} else {
			direction = Direction.Right;
		}
		
		outSword = true;
		finishOutSword = false;
		timer.time = 3;
		timer.StartTimer();

		from = transform.position;

		// The target keeps the sword's height and depth, with x set 2 units beyond the chosen
		// field side.
		if(direction == Direction.Left) {
			to = BattleManager.fieldLeftSide;
			to.y = from.y;
			to.x -= 2;
			to.z = from.z;
		} else {
			to = BattleManager.fieldRightSide;
			to.y = from.y;
			to.x += 2;
			to.z = from.z;
		}
	}

	void OutSword() {
		timer.UpdateTimer();

		// The spin is 1024 degrees per second. Left travel adds to z and right travel subtracts
		// from it, so the spin direction follows the travel direction.
		float speed = 1024.0f;

		if(direction == Direction.Left) {
			Vector3 pos = Easer.EaseVector3(EaserEase.InOutBack, from, to, timer.t);
			transform.position = pos;
			Vector3 euler = sprite.transform.eulerAngles;
			euler.z += speed * Time.deltaTime;
			sprite.transform.eulerAngles = euler;
		} else {
			Vector3 pos = Easer.EaseVector3(EaserEase.InOutBack, from, to, timer.t);
			transform.position = pos;
			Vector3 euler = sprite.transform.eulerAngles;
			euler.z -= speed * Time.deltaTime;
			sprite.transform.eulerAngles = euler;
		}

		if(timer.isFinished) {
			outSword = false;
			finishOutSword = true;
			spawnObject.Despawn();
		}
	}

	public void StartShineSword(Vector3 position) {
		// x and z come from the given position, with z pushed 1 further, and y is forced to 8.5.
		// waitSword is cleared so a reused sword runs the drop again.
		Vector3 pos = position;
		pos.y = 8.5f;
		pos.z += 1;
		transform.position = pos;
		sprite.transform.eulerAngles = new Vector3(0, 0, 180);

		startSword = true;
		finishStartSword = false;
		waitSword = false;
		from = transform.position;
		to = from;
		to.y = 2.8f;
		timer.time = 0.6f;
		timer.StartTimer();
	}

	public string stateName = "shinesword";
	
}
