/*
 * Static handlers drive timed battle behaviour events for a character: each event type has a Start
 * that runs once and an Update that runs every frame, both taking the shared BattleBehaviour and
 * the event's data. Most Start methods go through Utility.StartBehaviourEvent, which starts the
 * event with its duration, copies the movement and jump rate multipliers onto the character and
 * plays the event's animation. Most Update methods return early once isFinishedBehaviourEvent is
 * set, move or act, then call Utility.UpdateTimer, which finishes the event when the timer runs
 * out. Handlers share state through fields on BattleBehaviour (axis, angle, positions and timers),
 * so one event can leave values that a later event reads.
 */
using UnityEngine;

namespace BattleBehaviourEvent {
/// <summary>
/// Shared helpers the event handlers use for facing, direction vectors, animation and timing.
/// </summary>
public static class Utility {

	/// <summary>
	/// Computes the normalized direction to the target into axis, then faces the character by
	/// comparing x only; when both x values are equal the character turns right.
	/// </summary>
	public static void TurnTowardTarget (BattleBehaviour battleBehaviour) {
		CharacterBehavior target = battleBehaviour.target;
		battleBehaviour.axis = target.transform.position - battleBehaviour.behavior.transform.position;
		battleBehaviour.axis.Normalize ();
		if (target.transform.position.x < battleBehaviour.behavior.transform.position.x) {
			battleBehaviour.behavior.motor.TurnLeft (false);
		} else {
			battleBehaviour.behavior.motor.TurnRight (false);
		}
	}

	/// <summary>
	/// Same axis as TurnTowardTarget, but the facing is mirrored: a target to the right makes the
	/// character turn left; equal x values still turn right.
	/// </summary>
	public static void TurnAwayFromTarget (BattleBehaviour battleBehaviour) {
		CharacterBehavior target = battleBehaviour.target;
		battleBehaviour.axis = target.transform.position - battleBehaviour.behavior.transform.position;
		battleBehaviour.axis.Normalize ();
		if (target.transform.position.x > battleBehaviour.behavior.transform.position.x) {
			battleBehaviour.behavior.motor.TurnLeft (false);
		} else {
			battleBehaviour.behavior.motor.TurnRight (false);
		}
	}

	/// <summary>
	/// Sets axis to the normalized target direction, then replaces x with -1 or 1, so the vector is
	/// no longer unit length. Example: self at (1,0), target at (5,3) gives (0.8,0.6), then x
	/// becomes 1, so axis is (1,0.6). Equal x gives 1; if the positions coincide, Normalize leaves
	/// y at 0.
	/// </summary>
	public static void SetTowardTargetAxis (BattleBehaviour battleBehaviour) {
		CharacterBehavior target = battleBehaviour.target;
		battleBehaviour.axis = target.transform.position - battleBehaviour.behavior.transform.position;
		battleBehaviour.axis.Normalize ();
		if (target.transform.position.x < battleBehaviour.behavior.transform.position.x) {
			battleBehaviour.axis.x = -1;
		} else {
			battleBehaviour.axis.x = 1;
		}
	}

	/// <summary>
	/// Keeps the toward-target y component but points x away from the target, so the character
	/// moves away horizontally while still drifting toward the target's height. Equal x values give
	/// -1.
	/// </summary>
	public static void SetAwayFromTargetAxis (BattleBehaviour battleBehaviour) {
		CharacterBehavior target = battleBehaviour.target;
		battleBehaviour.axis = target.transform.position - battleBehaviour.behavior.transform.position;
		battleBehaviour.axis.Normalize ();
		if (target.transform.position.x < battleBehaviour.behavior.transform.position.x) {
			battleBehaviour.axis.x = 1;
		} else {
			battleBehaviour.axis.x = -1;
		}
	}

	private static void PlayAnimation (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		// No animation name means nothing is played, so the sprite keeps whatever it was playing
		// before.
		if (eventData.animation == string.Empty) return;
		// The BattleBehaviour completion and event callbacks are handed to the sprite so it can
		// report back while the animation plays.
		battleBehaviour.behavior.characterSprite.Play (eventData.animation, battleBehaviour.AnimationCompleted, battleBehaviour.AnimationEventTriggered);
	}

	private static void StopAnimation (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		// Stop is tied to the same name check as PlayAnimation, so an event that played nothing
		// never stops another animation.
		if (eventData.animation == string.Empty) return;
		battleBehaviour.behavior.characterSprite.Stop ();
	}

	/// <summary>
	/// Starts the event with its duration first, then applies the event's speed and jump
	/// multipliers, which stay on the character until something else overwrites them.
	/// </summary>
	public static void StartBehaviourEvent (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		battleBehaviour.StartBehaviourEvent (eventData.time);
		battleBehaviour.behavior.movementSpeedRate = eventData.movementSpeedRate;
		battleBehaviour.behavior.jumpPowerRate = eventData.jumpPowerRate;
		PlayAnimation (battleBehaviour, eventData);
	}

	/// <summary>
	/// Sets and starts the main event timer from the event's duration.
	/// </summary>
	public static void StartTimer (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		battleBehaviour.timer.time = eventData.time;
		battleBehaviour.timer.StartTimer ();
	}

	/// <summary>
	/// Advances the main timer once per call and returns true while the event is still running; on
	/// the finishing call it ends the event and returns false, so callers such as Warp can run
	/// their own cleanup.
	/// </summary>
	public static bool UpdateTimer (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		battleBehaviour.timer.UpdateTimer ();
		if (battleBehaviour.timer.isFinished) {
			// Events of type "Animation" leave the sprite playing when they end; every other type
			// stops it.
			if (eventData.type != "Animation") StopAnimation (battleBehaviour, eventData);
			battleBehaviour.FinishBehaviourEvent ();
			return false;
		}
		return true;
	}

	public static void Finish (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
	}

}
}

namespace BattleBehaviourEvent {
/// <summary>
/// Moves the character through its motor for the event's duration.
/// </summary>
public static class Move {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		float vectorX = 0, vectorY = 0;
		// With setAxis, the direction comes from the shared axis field, which holds whatever an
		// earlier handler last wrote, for example TowardTarget's aim; otherwise it uses the fixed
		// vector from the event data.
		if (eventData.setAxis) {
			vectorX = battleBehaviour.axis.x;
			vectorY = battleBehaviour.axis.y;
		} else {
			vectorX = eventData.vectorX;
			vectorY = eventData.vectorY;
		}
		battleBehaviour.behavior.motor.Move (new Vector2 (vectorX, vectorY));
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
/// <summary>
/// Moves the transform directly instead of going through the motor.
/// </summary>
public static class FreeMove {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		float vectorX = eventData.vectorX;
		float vectorY = eventData.vectorY;
		Vector3 position = battleBehaviour.transform.position;
		// Example: vectorX 2, rate 3 and a 0.02 second frame move x by 0.12 units this frame.
		position.x += vectorX * eventData.movementSpeedRate * Time.deltaTime;
		position.y += vectorY * eventData.movementSpeedRate * Time.deltaTime;
		battleBehaviour.transform.position = position;
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class VerticalSlide {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		// The direction is recomputed every frame, so the slide follows the target as it moves.
		Utility.SetTowardTargetAxis (battleBehaviour);
		Vector2 axis = battleBehaviour.axis;
		// A local copy is flattened, so only vertical motion toward the target's height is applied
		// while the shared axis keeps both components.
		axis.x = 0;
		battleBehaviour.behavior.motor.Move (axis);
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class HorizontalSlide {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		Utility.SetTowardTargetAxis (battleBehaviour);
		Vector2 axis = battleBehaviour.axis;
		// With y cleared, the motor only gets (-1,0) or (1,0) toward the target's side.
		axis.y = 0;
		battleBehaviour.behavior.motor.Move (axis);
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class MoveForward {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		// The motor decides which way counts as forward.
		battleBehaviour.behavior.motor.MoveForward ();
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class MoveBackward {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		battleBehaviour.behavior.motor.MoveBackward ();
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class TowardTarget {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		// The axis is set before the event starts so it is already valid if Update does not run
		// before another handler reads it.
		Utility.SetTowardTargetAxis (battleBehaviour);
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		// Re-aiming every frame makes the character chase the target's current position.
		Utility.SetTowardTargetAxis (battleBehaviour);
		battleBehaviour.behavior.motor.Move (battleBehaviour.axis);
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class AwayFromTarget {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.SetAwayFromTargetAxis (battleBehaviour);
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		// Re-aimed every frame, so the character keeps backing off horizontally as the target
		// moves.
		Utility.SetAwayFromTargetAxis (battleBehaviour);
		battleBehaviour.behavior.motor.Move (battleBehaviour.axis);
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class TowardTargetSmooth {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
		battleBehaviour.currentPosition = battleBehaviour.transform.position;
		battleBehaviour.offsetPosition = new Vector3 (eventData.offsetX, eventData.offsetY, 0);
		// The random offset is rolled once here and reused every frame, so the destination does
		// not jitter; a random range of 0 gives no offset on that axis.
		battleBehaviour.randomPosition = new Vector3 (Random.Range (-eventData.randomX, eventData.randomX), Random.Range (-eventData.randomY, eventData.randomY), 0);
		// Example: target at (10,0), offset (-2,1) and random (0.5,0) give a destination of
		// (8.5,1).
		battleBehaviour.toPosition = battleBehaviour.target.transform.position + battleBehaviour.offsetPosition + battleBehaviour.randomPosition;
		battleBehaviour.fromPosition = battleBehaviour.currentPosition;
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		// The destination is rebuilt from the target's current position every frame, and
		// fromPosition becomes the character's current position. Easing therefore covers a
		// fraction of the remaining gap each frame rather than following one fixed curve.
		battleBehaviour.offsetPosition = new Vector3 (eventData.offsetX, eventData.offsetY, 0);
		battleBehaviour.toPosition = battleBehaviour.target.transform.position + battleBehaviour.offsetPosition + battleBehaviour.randomPosition;
		battleBehaviour.fromPosition = battleBehaviour.transform.position;
		// The timer advances before easing, so the frame that finishes the event eases with the
		// finished t.
		Utility.UpdateTimer (battleBehaviour, eventData);
		battleBehaviour.currentPosition = Easer.EaseVector3 (eventData.easeType, battleBehaviour.fromPosition, battleBehaviour.toPosition, battleBehaviour.timer.t);
		battleBehaviour.transform.position = battleBehaviour.currentPosition;
	}

}
}

namespace BattleBehaviourEvent {
public static class MoveSmooth {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
		battleBehaviour.currentPosition = battleBehaviour.transform.position;
		Vector3 position = eventData.position;
		// The character's current depth replaces the event position's z before the offsets are
		// added.
		position.z = battleBehaviour.currentPosition.z;
		battleBehaviour.offsetPosition = eventData.offsetPosition;
		battleBehaviour.randomPosition = eventData.randomPosition;
		battleBehaviour.toPosition = position + battleBehaviour.offsetPosition + battleBehaviour.randomPosition;
		// Unlike TowardTargetSmooth, from and to stay fixed for the whole event, so the ease runs
		// once along a single path.
		battleBehaviour.fromPosition = battleBehaviour.currentPosition;
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		// The timer advances before easing, so the last frame eases with the finished t.
		Utility.UpdateTimer (battleBehaviour, eventData);
		battleBehaviour.currentPosition = Easer.EaseVector3 (eventData.easeType, battleBehaviour.fromPosition, battleBehaviour.toPosition, battleBehaviour.timer.t);
		battleBehaviour.transform.position = battleBehaviour.currentPosition;
	}

}
}

namespace BattleBehaviourEvent {
public static class Waiting {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		// Only runs the timer; the character does nothing else until the event ends.
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class SinMove {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		// x is set to -1 or 1 toward the target and kept for the whole event.
		Utility.SetTowardTargetAxis (battleBehaviour);
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		// angle grows by rotationSpeed degrees per second and is not reset in Start, so it
		// continues from the value BattleBehaviour already holds. Example: at 90 degrees per
		// second from 0, after one second sin gives y = 1.
		battleBehaviour.angle += eventData.rotationSpeed * Time.deltaTime;
		battleBehaviour.radian = battleBehaviour.angle * Mathf.Deg2Rad;
		battleBehaviour.axis.y = Mathf.Sin (battleBehaviour.radian);
		battleBehaviour.behavior.motor.Move (battleBehaviour.axis);
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class SinMove2 {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.SetTowardTargetAxis (battleBehaviour);
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		battleBehaviour.angle += eventData.rotationSpeed * Time.deltaTime;
		battleBehaviour.radian = battleBehaviour.angle * Mathf.Deg2Rad;
		// Here x oscillates while y keeps the toward-target value set in Start.
		battleBehaviour.axis.x = Mathf.Sin (battleBehaviour.radian);
		battleBehaviour.behavior.motor.Move (battleBehaviour.axis);
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class SinMoveX {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.SetTowardTargetAxis (battleBehaviour);
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		battleBehaviour.angle += eventData.rotationSpeed * Time.deltaTime;
		battleBehaviour.radian = battleBehaviour.angle * Mathf.Deg2Rad;
		battleBehaviour.axis.x = Mathf.Sin (battleBehaviour.radian);
		// y is cleared every frame, so the motion is a pure horizontal oscillation.
		battleBehaviour.axis.y = 0;
		battleBehaviour.behavior.motor.Move (battleBehaviour.axis);
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class SinMoveY {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.SetTowardTargetAxis (battleBehaviour);
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		battleBehaviour.angle += eventData.rotationSpeed * Time.deltaTime;
		battleBehaviour.radian = battleBehaviour.angle * Mathf.Deg2Rad;
		battleBehaviour.axis.y = Mathf.Sin (battleBehaviour.radian);
		// x is cleared every frame, so the motion is a pure vertical oscillation.
		battleBehaviour.axis.x = 0;
		battleBehaviour.behavior.motor.Move (battleBehaviour.axis);
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class Circle {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.SetTowardTargetAxis (battleBehaviour);
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		battleBehaviour.angle += eventData.rotationSpeed * Time.deltaTime;
		battleBehaviour.radian = battleBehaviour.angle * Mathf.Deg2Rad;
		// Cosine and sine give a unit direction that sweeps around; at a rotationSpeed of 360 it
		// completes one turn per second. This fully replaces the axis set in Start.
		battleBehaviour.axis.x = Mathf.Cos (battleBehaviour.radian);
		battleBehaviour.axis.y = Mathf.Sin (battleBehaviour.radian);
		battleBehaviour.behavior.motor.Move (battleBehaviour.axis);
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class UseSkill {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
		// The separate delay timer sets how often the skill fires, independent of the event
		// duration.
		battleBehaviour.delay.time = eventData.delay;
		battleBehaviour.delay.StartTimer ();
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		battleBehaviour.delay.UpdateTimer ();
		// After each use the delay restarts, so the skill repeats every delay while the event
		// runs. Example: time 3 with delay 1 gives about three uses. The delay is checked before
		// the main timer, so a use can happen on the final frame.
		if (battleBehaviour.delay.isFinished) {
			battleBehaviour.behavior.UseSkill (string.Empty, Vector2.zero);
			battleBehaviour.delay.StartTimer ();
		}
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class Animation {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		// Play is called here without an empty-name check.
		battleBehaviour.behavior.characterSprite.Play (eventData.animation, battleBehaviour.AnimationCompleted, battleBehaviour.AnimationEventTriggered);
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class Rotation {

	static void SetRotation (BattleBehaviour battleBehaviour, float rotation) {
		// Sets an absolute z angle on the sprite's transform and forces the x and y angles to 0.
		battleBehaviour.behavior.characterSprite.sprite.transform.eulerAngles = new Vector3 (0, 0, rotation);
	}

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		// A zero duration applies the rotation at once and finishes without starting the event
		// timer.
		if (eventData.time == 0) {
			SetRotation (battleBehaviour, eventData.rotation);
			battleBehaviour.FinishBehaviourEvent ();
			return;
		}
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		// Eases from startRotation toward the event rotation using t from before this frame's
		// timer update.
		float rotation = Easer.Ease (eventData.easeType, battleBehaviour.startRotation, eventData.rotation, battleBehaviour.timer.t);
		SetRotation (battleBehaviour, rotation);
		Utility.UpdateTimer (battleBehaviour, eventData);
	}

}
}

namespace BattleBehaviourEvent {
public static class Border {

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		// Only keeps facing the target; this Update neither checks the finished flag nor advances
		// the event timer.
		Utility.TurnTowardTarget (battleBehaviour);
	}

	/// <summary>
	/// Each call places the character at (-2,-1) from the camera's middleLeft point and keeps its
	/// own z. When called after the frame's movement, it overrides any position set earlier in that
	/// frame.
	/// </summary>
	public static void LateUpdate (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Vector3 position = battleBehaviour.behavior.transform.position;
		Vector3 borderPosition = GameCamera.main.middleLeft;
		position.x = borderPosition.x - 2;
		position.y = borderPosition.y - 1;
		battleBehaviour.behavior.transform.position = position;
	}

}
}

namespace BattleBehaviourEvent {
public static class Warp {

	/// <summary>
	/// Computes the warp destination from the warp type, then keeps x within the field's left and
	/// right x using CustomUtility.Limit. Unmatched types keep the current position.
	/// </summary>
	public static Vector3 GetWarpPosition (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		Vector3 position = battleBehaviour.transform.position;
		Vector3 offsetPosition = new Vector3 (eventData.x, eventData.y, 0);
		switch (eventData.warpType) {
		// Absolute sets x and y from the event but keeps the character's own z.
		case BattleBehaviourData.Event.WarpType.Absolute :
			position.x = offsetPosition.x;
			position.y = offsetPosition.y;
			break;
		case BattleBehaviourData.Event.WarpType.TargetFront :
			position = battleBehaviour.target.transform.position;
			// The x offset is mirrored when the target faces left, so a positive x always lands in
			// front of it. Example: target at (4,0) facing left with x 2 gives (2,0).
			if (battleBehaviour.target.motor.direction == Direction.Left) {
				offsetPosition.x = -offsetPosition.x;
			}
			position += offsetPosition;
			break;
		case BattleBehaviourData.Event.WarpType.TargetBack :
			position = battleBehaviour.target.transform.position;
			// Mirrored the opposite way, so a positive x lands behind the target.
			if (battleBehaviour.target.motor.direction == Direction.Right) {
				offsetPosition.x = -offsetPosition.x;
			}
			position += offsetPosition;
			break;
		case BattleBehaviourData.Event.WarpType.Target :
			position = battleBehaviour.target.transform.position;
			position += offsetPosition;
			break;
		}
		float leftX, rightX;
		var fieldLeftSide = BattleManager.fieldLeftSide;leftX =fieldLeftSide.x;
		var fieldRightSide = BattleManager.fieldRightSide;rightX =fieldRightSide.x;
		position.x = CustomUtility.Limit (position.x, leftX, rightX);
		return position;
	}

	public static void Start (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		battleBehaviour.startPosition = battleBehaviour.transform.position;
		Utility.StartBehaviourEvent (battleBehaviour, eventData);
		// The character is invincible and unaffected by gravity from the start of the warp until
		// the main timer ends.
		battleBehaviour.behavior.isInvincible = true;
		// The jump to the destination happens when this 0.5 behaviour timer finishes, separately
		// from the main event timer.
		battleBehaviour.behaviourTimer.time = 0.5f;
		battleBehaviour.behaviourTimer.StartTimer ();
		battleBehaviour.behavior.motor.gravity = false;
		BattleManager.PlayWarpStartSound ();
	}

	public static void Update (BattleBehaviour battleBehaviour, BattleBehaviourData.Event eventData) {
		if (battleBehaviour.isFinishedBehaviourEvent) return;
		if (!battleBehaviour.behaviourFlag) {
			// The destination is recomputed every frame until the jump, so it tracks the target's
			// latest position. Start does not reset behaviourFlag, so it must be false on entry
			// for the jump to happen.
			battleBehaviour.endPosition = GetWarpPosition (battleBehaviour, eventData);
			battleBehaviour.behaviourTimer.UpdateTimer ();
			// The jump happens once; setting the flag stops any further recomputing or teleporting
			// for this event.
			if (battleBehaviour.behaviourTimer.isFinished) {
				battleBehaviour.transform.position = battleBehaviour.endPosition;
				battleBehaviour.behaviourFlag = true;
				BattleManager.PlayWarpEndSound ();
			}
		}
		bool isPlayingBehaviour = Utility.UpdateTimer (battleBehaviour, eventData);
		// When the main timer finishes, invincibility and gravity are restored. If the event's
		// duration is shorter than the behaviour timer, it ends before the jump.
		if (!isPlayingBehaviour) {
			battleBehaviour.behavior.isInvincible = false;
			battleBehaviour.behavior.motor.gravity = true;
		}
	}

}
}
