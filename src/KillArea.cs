/*
 * Scene singleton holding two rectangles, each given by a pair of marker transforms. Reaching or
 * passing any edge of the outer rectangle means an immediate kill. Being at or beyond any edge of
 * the timer rectangle only starts a countdown in KillAreaObject. Checks use x and y only, and the
 * min/max properties read the markers' current world positions on each call.
 */
using UnityEngine;

public class KillArea : Singleton<KillArea> {
	[SerializeField]
	private Transform minPoint;
	[SerializeField]
	private Transform maxPoint;

	[SerializeField]
	private Transform timerMinPoint;
	[SerializeField]
	private Transform timerMaxPoint;

	public static Vector3 min {
		get {
			return instance.minPoint.position;
		}
	}

	public static Vector3 max {
		get {
			return instance.maxPoint.position;
		}
	}

	public static Vector3 timerAreaMin {
		get {
			return instance.timerMinPoint.position;
		}
	}

	public static Vector3 timerAreaMax {
		get {
			return instance.timerMaxPoint.position;
		}
	}

	public static void Kill (KillAreaObject obj) {
		obj.characterBehavior.Kill();
	}

	public static bool isTimerOberArea (KillAreaObject obj)
	{
		
		Vector3 position = obj.transform.position;
		if (position.x <= timerAreaMin.x) {
			return true;
		}

		if (position.y <= timerAreaMin.y) {
			return true;
		}
		
		if (position.x >= timerAreaMax.x) {
			return true;
		}
		
		if (position.y >= timerAreaMax.y) {
			return true;
		}

		return false;
	}

	public static bool isOverArea (KillAreaObject obj) {

		Vector3 position = obj.transform.position;
		// Edges count as outside, so a position exactly at min.x already returns true.
		if (position.x <= min.x) {
			return true;
		}
		
		if (position.y <= min.y) {
			return true;
		}
		
		if (position.x >= max.x) {
			return true;
		}
		
		if (position.y >= max.y) {
			return true;
		}

		return false;
	}
}
