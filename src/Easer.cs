using UnityEngine;

/// <summary>
/// Eases from one value to another by t (0 at the start, 1 at the end) along an EaserEase curve.
/// t is not clamped, and the Back curves pass beyond 'to' on the way.
/// </summary>
public static class Easer
{
	/// <summary>
	/// The eased progress at t; EaserEase lists the curves in the order of EaseType.
	/// </summary>
	static float Curve(EaserEase ease, float t)
	{
		return Equations.Curve((EaseType)ease, t);
	}

	public static float Ease(EaserEase ease, float from, float to, float t)
	{
		return from + (to - from) * Curve(ease, t);
	}

	public static Vector2 EaseVector2(EaserEase ease, Vector2 from, Vector2 to, float t)
	{
		return from + (to - from) * Curve(ease, t);
	}

	public static Vector3 EaseVector3(EaserEase ease, Vector3 from, Vector3 to, float t)
	{
		return from + (to - from) * Curve(ease, t);
	}

	public static Color EaseColor(EaserEase ease, Color from, Color to, float t)
	{
		return from + (to - from) * Curve(ease, t);
	}
}
