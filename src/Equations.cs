using UnityEngine;

/// <summary>
/// Robert Penner's easing equations in their (t, b, c, d) form: t the time passed, b the start value,
/// c the change and d the duration. Each equation is b + c * curve(t / d), where curve runs from 0
/// at the start to 1 at the end (Back and Elastic overshoot in between).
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
		case EaseType.InQuad:
			return t * t;
		case EaseType.OutQuad:
			return -t * (t - 2f);
		case EaseType.InOutQuad:
			t *= 2f;
			if (t < 1f) return 0.5f * t * t;
			t -= 1f;
			return -0.5f * (t * (t - 2f) - 1f);
		case EaseType.InCubic:
			return t * t * t;
		case EaseType.OutCubic:
			t -= 1f;
			return t * t * t + 1f;
		case EaseType.InOutCubic:
			t *= 2f;
			if (t < 1f) return 0.5f * t * t * t;
			t -= 2f;
			return 0.5f * (t * t * t + 2f);
		case EaseType.InQuart:
			return t * t * t * t;
		case EaseType.OutQuart:
			t -= 1f;
			return -(t * t * t * t - 1f);
		case EaseType.InOutQuart:
			t *= 2f;
			if (t < 1f) return 0.5f * t * t * t * t;
			t -= 2f;
			return -0.5f * (t * t * t * t - 2f);
		case EaseType.InQuint:
			return t * t * t * t * t;
		case EaseType.OutQuint:
			t -= 1f;
			return t * t * t * t * t + 1f;
		case EaseType.InOutQuint:
			t *= 2f;
			if (t < 1f) return 0.5f * t * t * t * t * t;
			t -= 2f;
			return 0.5f * (t * t * t * t * t + 2f);
		case EaseType.InSine:
			return 1f - Mathf.Cos(t * halfPI);
		case EaseType.OutSine:
			return Mathf.Sin(t * halfPI);
		case EaseType.InOutSine:
			return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1f);
		case EaseType.InExpo:
			return t == 0f ? 0f : Mathf.Pow(2f, 10f * (t - 1f));
		case EaseType.OutExpo:
			return t == 1f ? 1f : 1f - Mathf.Pow(2f, -10f * t);
		case EaseType.InOutExpo:
			if (t == 0f) return 0f;
			if (t == 1f) return 1f;
			t *= 2f;
			if (t < 1f) return 0.5f * Mathf.Pow(2f, 10f * (t - 1f));
			return 0.5f * (2f - Mathf.Pow(2f, -10f * (t - 1f)));
		case EaseType.InCirc:
			return -(Mathf.Sqrt(1f - t * t) - 1f);
		case EaseType.OutCirc:
			t -= 1f;
			return Mathf.Sqrt(1f - t * t);
		case EaseType.InOutCirc:
			t *= 2f;
			if (t < 1f) return -0.5f * (Mathf.Sqrt(1f - t * t) - 1f);
			t -= 2f;
			return 0.5f * (Mathf.Sqrt(1f - t * t) + 1f);
		case EaseType.InElastic:
		{
			if (t == 0f || t == 1f) return t;
			float p = 0.3f;
			t -= 1f;
			return -(Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - p / 4f) * (2f * Mathf.PI) / p));
		}
		case EaseType.OutElastic:
		{
			if (t == 0f || t == 1f) return t;
			float p = 0.3f;
			return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - p / 4f) * (2f * Mathf.PI) / p) + 1f;
		}
		case EaseType.InOutElastic:
		{
			if (t == 0f || t == 1f) return t;
			float p = 0.3f * 1.5f;
			t = t * 2f - 1f;
			if (t < 0f) return -0.5f * (Mathf.Pow(2f, 10f * t) * Mathf.Sin((t - p / 4f) * (2f * Mathf.PI) / p));
			return Mathf.Pow(2f, -10f * t) * Mathf.Sin((t - p / 4f) * (2f * Mathf.PI) / p) * 0.5f + 1f;
		}
		case EaseType.InBack:
			return t * t * ((s + 1f) * t - s);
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
		case EaseType.InBounce:
			return 1f - Bounce(1f - t);
		case EaseType.OutBounce:
			return Bounce(t);
		case EaseType.InOutBounce:
			if (t < 0.5f) return (1f - Bounce(1f - t * 2f)) * 0.5f;
			return Bounce(t * 2f - 1f) * 0.5f + 0.5f;
		default:
			return t;
		}
	}

	/// <summary>
	/// Penner's out-bounce: four falling arcs, each lower than the last.
	/// </summary>
	static float Bounce(float t)
	{
		if (t < 1f / 2.75f)
		{
			return 7.5625f * t * t;
		}
		if (t < 2f / 2.75f)
		{
			t -= 1.5f / 2.75f;
			return 7.5625f * t * t + 0.75f;
		}
		if (t < 2.5f / 2.75f)
		{
			t -= 2.25f / 2.75f;
			return 7.5625f * t * t + 0.9375f;
		}
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}
}
