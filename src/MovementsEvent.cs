/*
 * Drives one configurable movement step on a MovementsObject. Start sets the facing, runs the
 * acceleration, scaling and sprite-spin sub-events with first=true, then picks a velocity through
 * the type string. Each Update reruns the sub-events and, unless once is set, picks the velocity
 * again before Movements turns the object and moves its transform. Per-object state (timers,
 * angles, target, distance, bounce flags) is kept on the MovementsObject. The only field this
 * event writes during play is absolutePosition.
 */
using UnityEngine;
using System;

/*
 * 移動
 * */
[Serializable]
public class MovementsEvent {
	//移動データ
	public string name = string.Empty;
	/// <summary>
	/// In AngleToVelocity this is added to movementsObject.accelerate and scaled by speedScale.
	/// Slanting, Cloud, Horizontal and Vertical use it raw.
	/// </summary>
	public float speed = 1f;				//移動速度
	public Vector2 force = Vector2.zero;	//受ける力
	public string type = string.Empty;
	public float rotationSpeed;             //回転速度
	public float angle;						//発射角度
	public float radius;					//ターゲットを探すときの半径
	/// <summary>
	/// When true, the velocity chosen in Start is reused every frame. Homing, Orbit, Fall and the
	/// other types are then evaluated only once.
	/// </summary>
	public bool once = true;				//一回だけイベント
	/// <summary>
	/// Read by SetPosition: an axis whose flag is false keeps its current coordinate.
	/// </summary>
	public bool x = true;					//x移動
	public bool y = true;					//y移動
	public bool z = true;					//z移動
	public float distance;					//距離
	public float distanceSpeed;             //移動距離が変化する速度
	public float endDistance;               //終了時の移動距離
	public bool easeDistance;				//距離が変化するのにEaseを使うかどうか
	public EaserEase distanceEaseType;		//Easeを使う場合の種類
	public float easeDistanceTime;			//Easeを使う場合の時間
	public float orbitSpeed;                //回る速度
	public bool onceSetTargetPosition;		//ターゲットを一度だけセットして、目標を変えない
	public bool rotation;					//回転するかどうか
	public bool addRotation;                //回転を加算していくかどうか
	public bool useTimer;					//タイマーを使うかどうか
	public float time;						//タイマーの時間
	public bool lockLookAngle;				//顔の方向をロックするかどうか
	public float lockAngle;					//顔の方向
	/// <summary>
	/// Makes SetPosition snap the transform to absolutePosition. Only the Homing and Orbit cases
	/// fill that value.
	/// </summary>
	public bool absolute;					//絶対的な座標で直接移動させるかどうかを設定する
	public bool lookAt = true;				//進む方向をみて向きを決めるかどうか
	public Vector3 absolutePosition;		//絶対的な座標で座標をセットするのに使う
	public bool client;						//プレイヤーを対象に設定するかどうか
	public bool scaling;					//大きさを徐々に変えるかどうか
	public Vector2 scale = Vector2.one;		//変えたい大きさ
	public float scalingTime;				//大きさを変えるまでの時間
	public float spriteRotationSpeed;		//スプライトを回転させる速度
	/// <summary>
	/// A value of zero or less turns acceleration off and forces movementsObject.accelerate to 0
	/// every frame.
	/// </summary>
	public float accelerateTime;			//加速するまでのタイマー
	public float accelerateDelay;			//加速する前の待機時間
	public float fromSpeed;					//加速前の速度
	public float toSpeed;					//加速後の速度

	public MovementsEvent() { }

	public MovementsEvent(string type) {
		this.type = type;
	}

	/// <summary>
	/// Picks the velocity by matching the type string. A string with no matching case leaves
	/// movementsObject.velocity unchanged.
	/// </summary>
	private void Event(MovementsObject movementsObject, bool first) {
		switch(type) {
		//移動なし
		case "None":
			break;
		//角度を指定して移動
		case "Angle":
			movementsObject.velocity = Angle(movementsObject, first);
			break;
		//角度を指定して移動(回転方向)
		case "Rotation":
			movementsObject.velocity = AngleRotation(movementsObject, first);
			break;
		//角度と受ける力を指定して移動 現在は重力や受ける力を目的の角度に回転させるはたらきがある、回転がいらないものは回転速度を0にしておく必要がある
		case "Force":
			movementsObject.velocity = Force(movementsObject, first);
			break;
		//落下する動き
		case "Fall":
			movementsObject.velocity = Fall(movementsObject, first);
			break;
		//放物線の移動
		case "Parabola":
			movementsObject.velocity = Parabola(movementsObject, first);
			break;
		//斜めに移動、指定範囲内で
		case "Slanting":
			movementsObject.velocity = Slanting(movementsObject, first);
			break;
		//横移動をして上に上がる、それを繰り返す動き
		case "Cloud":
			movementsObject.velocity = Cloud(movementsObject, first);
			break;
		//横方向に移動、跳ね返りする
		case "Horizontal":
			movementsObject.velocity = Horizontal(movementsObject, first);
			break;
		//縦方向に移動、跳ね返りする
		case "Vertical":
			movementsObject.velocity = Vertical(movementsObject, first);
			break;
		//一番近くにいる対象に向かって移動 onceSetTargetPositionが有効だと直線的な動きになる absoluteが有効だと対象の座標に移動することになるが、かなり速くなるのでspeedを低くすると良い
		case "Homing":
			// Velocity is zeroed in absolute mode because SetPosition writes the position directly
			// and ignores velocity.
			if(absolute) {
				absolutePosition = AbsoluteHoming(movementsObject, first);
				movementsObject.velocity = Vector3.zero;
			} else
				movementsObject.velocity = Homing(movementsObject, first);
			break;
		//対象に向かって移動して跳ね返りする 射出元に戻ってくる
		case "Boomerang":

			movementsObject.velocity = Boomerang(movementsObject, first);
			break;
		//対象の周りを移動する distanceとdistanceSpeedは使用しない
		case "Orbit":
			if(absolute) {
				absolutePosition = AbsoluteOrbit(movementsObject, first);
				movementsObject.velocity = Vector3.zero;
			} else
				movementsObject.velocity = Orbit(movementsObject, first);
			break;
		//止まる
		case "Stop":
			movementsObject.velocity = Vector3.zero;
			break;
		}
	}

	//子のオブジェクト用
	public void SubEvent(MovementsObject movementsObject, bool first) {
		// Runs for every object on both Start and Update, whatever the movement type is.
		EventAccelerate(movementsObject, first);
		EventScaling(movementsObject, first);
		EventSpriteRotation(movementsObject, first);
	}

	/// <summary>
	/// SetLookAngle runs first so the facing already matches lookAngle, which StartMovements copies
	/// from angle, before any velocity exists.
	/// </summary>
	public void Start (MovementsObject movementsObject) {
		SetLookAngle(movementsObject);
		SubEvent(movementsObject, true);
		Event(movementsObject, true);
	}
	
	public void Update (MovementsObject movementsObject) {
		SubEvent(movementsObject, false);
		// With once set, the Start velocity is kept as is. Types that build on the previous
		// velocity, such as Fall and Parabola, therefore keep their first-frame value.
		if(once)
			Movements(movementsObject, movementsObject.velocity);
		else {
			Event(movementsObject, false);
			Movements(movementsObject, movementsObject.velocity);
		}
	}

	private void EventAccelerate(MovementsObject movementsObject, bool first) {
		// The reset matters because AngleToVelocity always adds accelerate to speed.
		if(accelerateTime <= 0) {
			movementsObject.accelerate = 0;
			return;
		}
		// The first frame starts both timers and begins at fromSpeed. Example: speed 1, fromSpeed
		// 0, toSpeed 4 gives a total speed that eases from 1 to 5 over accelerateTime, once
		// accelerateDelay has passed.
		if(first) {
			movementsObject.accelerateTimer.time = accelerateTime;
			movementsObject.accelerateTimer.StartTimer();
			movementsObject.accelerateDelay.time = accelerateDelay;
			movementsObject.accelerateDelay.StartTimer();
			movementsObject.accelerate = fromSpeed;
			return;
		}
		// The main timer only advances after the delay timer has finished, so accelerate stays at
		// fromSpeed until then.
		movementsObject.accelerateDelay.UpdateTimer();
		if(!movementsObject.accelerateDelay.isFinished)
			return;
		movementsObject.accelerateTimer.UpdateTimer();
		float t = movementsObject.accelerateTimer.t;
		float speed = Easer.Ease(EaserEase.InSine, fromSpeed, toSpeed, t);
		movementsObject.accelerate = speed;
	}

	private void EventScaling(MovementsObject movementsObject, bool first) {
		if(!scaling)
			return;
		if(first) {
			// A zero scalingTime applies the target scale at once on the first frame.
			if(scalingTime == 0) {
				movementsObject.transform.localScale = scale;
				return;
			}
			movementsObject.scalingTimer.time = scalingTime;
			movementsObject.scalingTimer.StartTimer();
			// The starting scale is captured so later frames can ease from it toward scale.
			movementsObject.fromScale = movementsObject.transform.localScale;
			return;
		}
		movementsObject.scalingTimer.UpdateTimer();
		float t = movementsObject.scalingTimer.t;
		// The Vector2 result is assigned to localScale, so z becomes 0 through the implicit
		// Vector2-to-Vector3 conversion.
		Vector2 to = Easer.EaseVector2(EaserEase.InSine, movementsObject.fromScale, scale, t);
		movementsObject.transform.localScale = to;
	}

	private void EventSpriteRotation(MovementsObject movementsObject, bool first) {
		// Spins only the sprite's transform. The object's own rotation, which SetLookAngle sets,
		// is not touched.
		if(spriteRotationSpeed == 0 || movementsObject.sprite == null)
			return;
		Vector3 eulerAngles = movementsObject.sprite.transform.eulerAngles;
		eulerAngles.z += Time.deltaTime * spriteRotationSpeed;
		movementsObject.sprite.transform.eulerAngles = eulerAngles;
	}

	/// <summary>
	/// Overwrites the whole rotation with a z-only angle, so any x or y rotation is discarded.
	/// </summary>
	private void SetLookAngle(MovementsObject movementsObject) {
		//顔の角度をロックするかどうか
		if(lockLookAngle)
			movementsObject.transform.eulerAngles = new Vector3(0, 0, lockAngle);
		else
			movementsObject.transform.eulerAngles = new Vector3(0, 0, movementsObject.lookAngle);
	}

	private void Movements(MovementsObject movementsObject, Vector3 velocity) {
		// With lookAt the facing follows moveAnagle. Otherwise the facing spins at rotationSpeed
		// degrees per second, negated when inverse is set.
		if(lookAt) {//進む方向をみる場合は進む方向が進む方向しかみないので、移動方向で顔の方向を決める
			movementsObject.lookAngle = movementsObject.moveAnagle;
		} else {
			movementsObject.lookAngle += (!movementsObject.inverse ? rotationSpeed : -rotationSpeed) * Time.deltaTime;
		}
		// The facing is applied before the position is moved.
		SetLookAngle(movementsObject);
		SetPosition(movementsObject, velocity);
	}

	//座標に速度を足す Movetowards動かしたいときは速度を0にする x, y, zが有効のときのみ動く
	private void SetPosition(MovementsObject movementsObject, Vector3 velocity) {
		// In absolute mode, velocity and the x, y and z flags are all ignored.
		if(absolute) {
			movementsObject.transform.position = absolutePosition;
			return;
		}
		Vector3 position = movementsObject.transform.position;
		position += velocity * Time.deltaTime;
		// Starts from the unmoved position, so disabled axes keep their old value. Example: with y
		// false, position (1,2), velocity (3,4) and deltaTime 0.5, the result is (2.5,2).
		Vector3 newPosition = movementsObject.transform.position;
		if(x)
			newPosition.x = position.x;
		if(y)
			newPosition.y = position.y;
		if(z)
			newPosition.z = position.z;
		movementsObject.transform.position = newPosition;
	}

	private Vector3 AngleToVelocity(MovementsObject movementsObject, float rad) {
		// Example: speed 2, accelerate 1, speedScale 0.5 and rad 0 give (1.5,0).
		float speed = this.speed + movementsObject.accelerate;
		//角度を速度値に変換
		float velocityX = Mathf.Cos(rad) * (speed * movementsObject.speedScale);
		float velocityY = Mathf.Sin(rad) * (speed * movementsObject.speedScale);
		// z is always 0, so these types move only in the XY plane.
		return new Vector3(velocityX, velocityY);
	}

	private static float VelocityToAngle(Vector3 velocity) {
		// Returns degrees in the range -180 to 180, in the same units as moveAnagle.
		return Mathf.Atan2(velocity.y, velocity.x) * Mathf.Rad2Deg;
	}

	//回転できるように角度を回転させる
	private static float RotationToAngle(float angle, float toAngle, float rotationSpeed = 0) {
		// A rotationSpeed of 0 returns the angle unchanged. A rotation flag with zero speed
		// therefore freezes the direction.
		if(rotationSpeed == 0)
			return angle;
		float targetAngle = toAngle;
		// Shifts the target by 360 so it lies within 180 degrees of angle. Example: angle 170 and
		// toAngle -170 give targetAngle 190. At 90 degrees per second and deltaTime 0.1, angle
		// steps to 179.
		if(angle - 180 > targetAngle)
			targetAngle += 360;
		if(angle + 180 < targetAngle)
			targetAngle -= 360;
		
		float rotationSpeedTime = rotationSpeed * Time.deltaTime;

		// Turns by one step toward the target and snaps once it is within one step. The result is
		// not wrapped, so it can leave the -180 to 180 range.
		if(angle - targetAngle > rotationSpeedTime) {
			angle -= rotationSpeedTime;
		} else if(angle - targetAngle < -rotationSpeedTime) {
			angle += rotationSpeedTime;
		} else {
			angle = targetAngle;
		}
		return angle;
	}

	//角度を指定して移動
	private Vector3 Angle(MovementsObject movementsObject, bool first) {
		// The event angle is added to the object's base angle and mirrored when inverse is set.
		// Example: base 90, event 30, inverse gives 60.
		movementsObject.toAngle = movementsObject.angle + (!movementsObject.inverse ? angle : -angle);
		//回転するか回転しないか
		if(rotation)
			movementsObject.moveAnagle = RotationToAngle(movementsObject.moveAnagle, movementsObject.toAngle, rotationSpeed);
		else
			movementsObject.moveAnagle = movementsObject.toAngle;
		//角度変換
		float rad = movementsObject.moveAnagle * Mathf.Deg2Rad;
		Vector3 velocity = AngleToVelocity(movementsObject, rad);
		return velocity;
	}

	//角度を指定して移動(回転方向)
	private Vector3 AngleRotation(MovementsObject movementsObject, bool first) {
		float rotationSpeedTime = 0;
		//回転するか回転しないか
		if(rotation) {
			// Turns continuously with no target angle. The direction stays fixed unless rotation
			// is set.
			rotationSpeedTime = (!movementsObject.inverse ? rotationSpeed : -rotationSpeed) * Time.deltaTime;
			movementsObject.moveAnagle += rotationSpeedTime;
		}
		float rad = movementsObject.moveAnagle * Mathf.Deg2Rad;
		Vector3 velocity = AngleToVelocity(movementsObject, rad);
		return velocity;
	}

	/// <summary>
	/// Bounces inside a fixed box from x 0 to 10 and y 2 to 4. The flags flip after the velocity is
	/// built, so the reversal only shows on the next evaluation, which needs once to be false.
	/// </summary>
	private Vector3 Slanting(MovementsObject movementsObject, bool first) {
		float x = speed;
		float y = speed;
		//speedがプラスかマイナスか
		if(movementsObject.movementInverseX)
			x = -speed;
		if(movementsObject.movementInverseY)
			y = -speed;
		Vector3 velocity = new Vector3(x, y, 0);
		if(movementsObject.transform.position.x <= 0)
			movementsObject.movementInverseX = false;
		if(movementsObject.transform.position.x >= 10)
			movementsObject.movementInverseX = true;
		if(movementsObject.transform.position.y <= 2)
			movementsObject.movementInverseY = false;
		if(movementsObject.transform.position.y >= 4)
			movementsObject.movementInverseY = true;
		return velocity;
	}

	private Vector3 Cloud(MovementsObject movementsObject, bool first) {
		float x = speed;
		float y = 0;
		//speedがプラスかマイナスか
		if(movementsObject.movementInverseX)
			x = -speed;
		// At or below y 5 the object rises straight up. Above that it moves sideways and bounces
		// between x 0 and 10.
		if(movementsObject.transform.position.y <= 5) {
			y = speed;
			x = 0;
		}
		Vector3 velocity = new Vector3(x, y, 0);
		if(movementsObject.transform.position.x <= 0)
			movementsObject.movementInverseX = false;
		if(movementsObject.transform.position.x >= 10)
			movementsObject.movementInverseX = true;
		return velocity;
	}

	private Vector3 Horizontal(MovementsObject movementsObject, bool first) {
		float x = speed;
		//speedがプラスかマイナスか
		if(movementsObject.movementInverseX)
			x = -speed;
		// Reverses at x 0 and x 10, using the same movementInverseX flag that Slanting and Cloud
		// use.
		Vector3 velocity = new Vector3(x, 0, 0);
		if(movementsObject.transform.position.x <= 0)
			movementsObject.movementInverseX = false;
		if(movementsObject.transform.position.x >= 10)
			movementsObject.movementInverseX = true;
		return velocity;
	}

	private Vector3 Vertical(MovementsObject movementsObject, bool first) {
		float y = speed;
		//speedがプラスかマイナスか
		if(movementsObject.movementInverseY)
			y = -speed;
		// Reverses between y 2 and y 4.
		Vector3 velocity = new Vector3(0, y, 0);
		if(movementsObject.transform.position.y <= 2)
			movementsObject.movementInverseY = false;
		
		if(movementsObject.transform.position.y >= 4)
			movementsObject.movementInverseY = true;

		return velocity;
	}

	private Vector3 Force(MovementsObject movementsObject, bool first) {		
		movementsObject.toAngle = movementsObject.angle + (!movementsObject.inverse ? angle : -angle);
		//回転するか回転しないか
		if(rotation)
			movementsObject.moveAnagle = RotationToAngle(movementsObject.moveAnagle, movementsObject.toAngle, rotationSpeed);
		else
			movementsObject.moveAnagle = movementsObject.toAngle;
		//角度変換
		float rad = movementsObject.moveAnagle * Mathf.Deg2Rad;
		// The force is added in world units, with its x mirrored under inverse. moveAnagle is then
		// set to the real travel direction. Example: speed 1, angle 0 and force (0,-1) give
		// velocity (1,-1) and moveAnagle -45.
		Vector3 velocity = AngleToVelocity(movementsObject, rad) + new Vector3(!movementsObject.inverse ? force.x : -force.x, force.y, 0);
		movementsObject.moveAnagle = VelocityToAngle(velocity);
		return velocity;
	}

	private Vector3 Fall(MovementsObject movementsObject, bool first) {
		Vector3 velocity = movementsObject.velocity;
		// Integrates the manager's gravity onto the previous velocity. StartMovements zeroes
		// velocity, so the fall starts from rest.
		velocity.y += (movementsObject.gravity * Time.deltaTime);
		movementsObject.moveAnagle = VelocityToAngle(velocity);
		return velocity;
	}

	//放物線の落下
	private Vector3 Parabola(MovementsObject movementsObject, bool first) {
		//落下可能にするために引数のベクトルに加算させておく
		Vector3 result = Vector3.zero;
		// On the first frame it sets the launch velocity from the angle. Later frames add gravity
		// the same way Fall does.
		if(first) {
			movementsObject.toAngle = movementsObject.angle + (!movementsObject.inverse ? angle : -angle);
			//回転するか回転しないか
			if(rotation)
				movementsObject.moveAnagle = RotationToAngle(movementsObject.moveAnagle, movementsObject.toAngle, rotationSpeed);
			else
				movementsObject.moveAnagle = movementsObject.toAngle;
			//角度変換
			float rad = movementsObject.moveAnagle * Mathf.Deg2Rad;
			result = AngleToVelocity(movementsObject, rad);
			return result;
		} else {
			result = movementsObject.velocity;
			result.y += (movementsObject.gravity * Time.deltaTime);
			movementsObject.moveAnagle = VelocityToAngle(result);
			return result;
		}
	}

	//自動追尾
	private Vector3 Homing(MovementsObject movementsObject, bool first) {
		// Searches only when there is no target. If none is found within radius, the previous
		// velocity is kept.
		if(movementsObject.target == null) {
			movementsObject.SearchClosestTarget(radius);
			if(movementsObject.target == null)
				return movementsObject.velocity;
		}
		
		// When the target is a weapon, its owner's CharacterBehavior is used. That dropPoint is
		// then aimed at instead of the transform position.
		CharacterBehavior characterBehavior = movementsObject.target.GetComponent<CharacterBehavior>();
		BattleWeapon battleWeapon = movementsObject.target.GetComponent<BattleWeapon>();
		if(battleWeapon != null)
			characterBehavior = battleWeapon.characterBehavior;
		//一度だけ目標をセットするので、移動が直線的になる
		if(onceSetTargetPosition) {
			// A latch on the object, so the aim point is captured once and the path becomes a
			// straight line.
			if(!movementsObject.onceSetTargetPosition) {
				movementsObject.onceSetTargetPosition = true;
				movementsObject.targetPosition = movementsObject.target.transform.position;
				if(characterBehavior != null)
					movementsObject.targetPosition = characterBehavior.dropPoint;
			}
		} else {
			movementsObject.targetPosition = movementsObject.target.transform.position;
			if(characterBehavior != null)
				movementsObject.targetPosition = characterBehavior.dropPoint;
		}

		// If the object sits exactly on the target, the zero vector gives an angle of 0.
		Vector3 targetVelocity = movementsObject.targetPosition - movementsObject.transform.position;
		//正規化することによりベクトルの方向を決める
		targetVelocity.Normalize();
		movementsObject.toAngle = Mathf.Atan2(targetVelocity.y, targetVelocity.x) * Mathf.Rad2Deg;
		//回転するか回転しないか
		if(rotation)
			movementsObject.moveAnagle = RotationToAngle(movementsObject.moveAnagle, movementsObject.toAngle, rotationSpeed);
		else
			movementsObject.moveAnagle = movementsObject.toAngle;
		//角度変換
		float rad = movementsObject.moveAnagle * Mathf.Deg2Rad;
		Vector3 velocity = AngleToVelocity(movementsObject, rad);
		return velocity;
	}

	//絶対的な位置に移動する
	private Vector3 AbsoluteHoming(MovementsObject movementsObject, bool first) {
		// With no target it returns the current position, so SetPosition leaves the object where
		// it is.
		if(movementsObject.target == null) {
			movementsObject.SearchClosestTarget(radius);
			if(movementsObject.target == null)
				return movementsObject.transform.position;
		}
		
		CharacterBehavior characterBehavior = movementsObject.target.GetComponent<CharacterBehavior>();
		BattleWeapon battleWeapon = movementsObject.target.GetComponent<BattleWeapon>();
		if(battleWeapon != null)
			characterBehavior = battleWeapon.characterBehavior;
		if(onceSetTargetPosition) {
			if(!movementsObject.onceSetTargetPosition) {
				movementsObject.onceSetTargetPosition = true;
				movementsObject.targetPosition = movementsObject.target.transform.position;
				if(characterBehavior != null)
					movementsObject.targetPosition = characterBehavior.dropPoint;
			}
		} else {
			movementsObject.targetPosition = movementsObject.target.transform.position;
			if(characterBehavior != null)
				movementsObject.targetPosition = characterBehavior.dropPoint;
		}
		// Returns the aim point itself, so the object is placed on it directly rather than
		// travelling there.
		Vector3 absolutePosition = movementsObject.targetPosition;		
		return absolutePosition;
	}

	//自分が進む速度と目標の位置を求めて、跳ね返る
	private Vector3 Boomerang(MovementsObject movementsObject, bool first) {
		// Uses the Projectile component's shooter as the target, so the object heads back toward
		// whoever fired it.
		if(movementsObject.target == null) {
			//オブジェクトを生成した発射元を目標に設定する
			Projectile _projectile = movementsObject.GetComponent<Projectile>();
			movementsObject.target = _projectile.shooter;
		}
		//目標地点の座標を決める
		if(onceSetTargetPosition) {
			if(!movementsObject.onceSetTargetPosition) {
				movementsObject.onceSetTargetPosition = true;
				// With onceSetTargetPosition, the return point is frozen at the shooter's first
				// position.
				movementsObject.targetPosition = movementsObject.target.transform.position;
				//ターゲットに向かう場合はセットした座標に行くまで方向を変えないので、tallが付いているオブジェクトの座標を調べる
				CharacterBehavior _characterBehavior = movementsObject.target.GetComponent<CharacterBehavior>();
				if(_characterBehavior != null)
					movementsObject.targetPosition = _characterBehavior.dropPoint;
			}
		} else {
			movementsObject.targetPosition = movementsObject.target.transform.position;
			CharacterBehavior _characterBehavior = movementsObject.target.GetComponent<CharacterBehavior>();
			if(_characterBehavior != null)
				movementsObject.targetPosition = _characterBehavior.dropPoint;
		}

		Vector3 targetVelocity = movementsObject.targetPosition - movementsObject.transform.position;
		targetVelocity.Normalize();
		movementsObject.toAngle = Mathf.Atan2(targetVelocity.y, targetVelocity.x) * Mathf.Rad2Deg;
		//回転するか回転しないか
		if(rotation)
			movementsObject.moveAnagle = RotationToAngle(movementsObject.moveAnagle, movementsObject.toAngle, rotationSpeed);
		else
			movementsObject.moveAnagle = movementsObject.toAngle;
		//角度変換
		float rad = movementsObject.moveAnagle * Mathf.Deg2Rad;
		Vector3 velocity = AngleToVelocity(movementsObject, rad);
		return velocity;
	}

	//回る移動
	private void SetOrbit(MovementsObject movementsObject) {
		//一番近いオブジェクトの位置
		movementsObject.targetPosition = movementsObject.target.transform.position;
		CharacterBehavior characterBehavior = movementsObject.target.GetComponent<CharacterBehavior>();
		if(characterBehavior != null)
			movementsObject.targetPosition = characterBehavior.dropPoint;
		//自分とオブジェクトのベクトルを求め、正規化してから方向を決める
		Vector3 targetVelocity = movementsObject.transform.position - movementsObject.targetPosition;
		targetVelocity.Normalize();
		movementsObject.rotation = Mathf.Atan2(targetVelocity.y, targetVelocity.x) * Mathf.Rad2Deg;
		//distance の値を決める
		movementsObject.distance = distance;
	}

	//指定した対象の周りを回る動き プレイヤー以外の対象に使うときはabsoluteを有効にするか、clientをfalseにすると良い
	//絶対座標使うと少し変な動きする
	private Vector3 Orbit(MovementsObject movementsObject, bool first) {
		//対象に一番近いオブジェクトを探す、射出元はプレイヤーというのが前提
		if(client && movementsObject.client != null) {
			movementsObject.target = movementsObject.client;
			SetOrbit(movementsObject);
		} else if(movementsObject.target == null) {
			movementsObject.SearchClosestTarget(radius);
			if(movementsObject.target == null)
				return movementsObject.velocity;
			SetOrbit(movementsObject);
		} else if(first) {//初回だけ
			SetOrbit(movementsObject);
		}

		//距離追加
		movementsObject.distance += distanceSpeed * Time.deltaTime;
		//対象の座標を求める
		movementsObject.centerPosition = movementsObject.target.transform.position;
		movementsObject.rotation += orbitSpeed * Time.deltaTime;
		//回転の角度を計算
		float rad = movementsObject.rotation * Mathf.Deg2Rad;
		//円の軌道ベースで座標に移動させる球面座標系
		movementsObject.targetPosition.x = movementsObject.centerPosition.x + Mathf.Cos(rad) * movementsObject.distance;
		movementsObject.targetPosition.y = movementsObject.centerPosition.y + Mathf.Sin(rad) * movementsObject.distance;
		//目的の座標(ターゲットの周り)へ向くようにベクトルを求める
	Vector3 targetVelocity = movementsObject.targetPosition - movementsObject.transform.position;
		targetVelocity.Normalize();
		movementsObject.toAngle = Mathf.Atan2(targetVelocity.y, targetVelocity.x) * Mathf.Rad2Deg;
		//回転するか回転しないか
		if(rotation)
			movementsObject.moveAnagle = RotationToAngle(movementsObject.moveAnagle, movementsObject.toAngle, rotationSpeed);
		else
			movementsObject.moveAnagle = movementsObject.toAngle;

		Vector3 velocity = AngleToVelocity(movementsObject, movementsObject.moveAnagle * Mathf.Deg2Rad);
		return velocity;
	}

	private Vector3 AbsoluteOrbit(MovementsObject movementsObject, bool first) {
		// The distance timer starts on the first frame even when easeDistance is off.
		if(first) {
			movementsObject.distanceTimer.time = easeDistanceTime;
			movementsObject.distanceTimer.StartTimer();
		}
		//対象に一番近いオブジェクトを探す、射出元はプレイヤーというのが前提
		if(client && movementsObject.client != null) {
			// Here the client target and SetOrbit are applied only on the first frame, so the
			// radius and angle then accumulate.
			if(first) {
				movementsObject.target = movementsObject.client;
				SetOrbit(movementsObject);
			}
		} else if(movementsObject.target == null) {
			movementsObject.SearchClosestTarget(radius);
			if(movementsObject.target == null)
				return movementsObject.transform.position;
			SetOrbit(movementsObject);
		} else if(first) {//初回だけ
			SetOrbit(movementsObject);
		}

		movementsObject.distanceTimer.UpdateTimer();
		//距離追加
		if(!easeDistance) {
			movementsObject.distance += distanceSpeed * Time.deltaTime;
		} else {
			// Eases from distance to endDistance as the timer runs. Example: distance 1 and
			// endDistance 3 give 2 at a linear midpoint, with the curve set by distanceEaseType.
			movementsObject.distance = Easer.Ease(distanceEaseType, distance, endDistance, movementsObject.distanceTimer.t);
		}

		// If the target is lost, the last centerPosition is kept, so the orbit continues around
		// that spot.
		if(movementsObject.target != null)
			movementsObject.centerPosition = movementsObject.target.transform.position;
		movementsObject.rotation += orbitSpeed * Time.deltaTime;
		
		//回転の角度を計算
		float rad = movementsObject.rotation * Mathf.Deg2Rad;
		//円の軌道ベースで座標に移動させる
		movementsObject.targetPosition.x = movementsObject.centerPosition.x + Mathf.Cos(rad) * movementsObject.distance;
		movementsObject.targetPosition.y = movementsObject.centerPosition.y + Mathf.Sin(rad) * movementsObject.distance;
		// Returned as an absolute position, so the object sits exactly on the circle each frame.
		Vector3 absolutePosition = movementsObject.targetPosition;
		return absolutePosition;
	}
}
