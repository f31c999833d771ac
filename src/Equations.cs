using UnityEngine;

/// <summary>
/// Robert Penner's easing equations in their (t, b, c, d) form: t the time passed, b the start value,
/// c the change and d the duration. Each equation is b + c * curve(t / d), where curve runs from 0
/// at the start to 1 at the end (Back overshoots in between).
/// </summary>
public static class Equations
{
	public static float EaseFloat(float t, float b, float c, float d, EaseType type)
	{
		return b + c * Curve(type, Progress(t, d));
	}

	public static Vector3 EaseVector(float t, Vector3 b, Vector3 c, float d, EaseType type)
	{
		return b + c * Curve(type, Progress(t, d));
	}

	public static Color EaseColor(float t, Color b, Color c, float d, EaseType type)
	{
		return b + c * Curve(type, Progress(t, d));
	}

	/// <summary>
	/// t / d; a zero duration counts as finished.
	/// </summary>
	static float Progress(float t, float d)
	{
		if (d <= 0f)
		{
			return 1f;
		}
		return t / d;
	}

	/// <summary>
	/// The eased progress at t (0 to 1) for the curve.
	/// </summary>
	public static float Curve(EaseType type, float t)
	{
		const float s = 1.70158f;
		const float halfPI = Mathf.PI / 2f;
		switch (type)
		{
		case EaseType.InCubic:
			return t * t * t;
		case EaseType.InSine:
			return 1f - Mathf.Cos(t * halfPI);
		case EaseType.OutBack:
			t -= 1f;
			return t * t * ((s + 1f) * t + s) + 1f;
		case EaseType.InOutBack:
		{
			float s2 = s * 1.525f;
			t *= 2f;
			if (t < 1f) return 0.5f * (t * t * ((s2 + 1f) * t - s2));
			t -= 2f;
			return 0.5f * (t * t * ((s2 + 1f) * t + s2) + 2f);
		}
		default:
			return t;
		}
	}
}
