using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

/// <summary>
/// Small helpers shared by the data readers, the battle code and the menus. The string conversions
/// are extension methods too, e.g. "3".ToInt().
/// </summary>
public static class CustomUtility
{
	/// <summary>
	/// The whole file as text in the given encoding.
	/// </summary>
	public static string ReadText(string path, Encoding encoding)
	{
		using (StreamReader reader = new StreamReader(path, encoding))
		{
			return reader.ReadToEnd();
		}
	}

	/// <summary>
	/// Clamps value to min..max.
	/// </summary>
	public static float Limit(float value, float min, float max)
	{
		return Mathf.Clamp(value, min, max);
	}

	public static int Limit(int value, int min, int max)
	{
		return Mathf.Clamp(value, min, max);
	}

	/// <summary>
	/// Clamps each axis on its own, so the result stays inside the box from min to max.
	/// </summary>
	public static Vector3 Limit(Vector3 value, Vector3 min, Vector3 max)
	{
		return new Vector3(Limit(value.x, min.x, max.x), Limit(value.y, min.y, max.y), Limit(value.z, min.z, max.z));
	}

	/// <summary>
	/// Wraps value into min..max: passing one end comes back in from the other, e.g. 370 in 0..360
	/// gives 10. An empty range gives min.
	/// </summary>
	public static float LimitLoop(float value, float min, float max)
	{
		float range = max - min;
		if (range <= 0f)
		{
			return min;
		}
		if (value >= min && value <= max)
		{
			return value;
		}
		float offset = (value - min) % range;
		if (offset < 0f)
		{
			offset += range;
		}
		return min + offset;
	}

	/// <summary>
	/// Weighted random index: each weight is its entry's relative chance. When the weights add up to
	/// zero the last index is returned, and an empty array gives -1.
	/// </summary>
	public static int Choose(float[] weights)
	{
		float total = 0f;
		foreach (float w in weights)
		{
			total += w;
		}

		float point = Random.value * total;
		for (int i = 0; i < weights.Length; i++)
		{
			if (point < weights[i])
			{
				return i;
			}
			point -= weights[i];
		}
		return weights.Length - 1;
	}

	public static int Choose(int[] weights)
	{
		float[] w = new float[weights.Length];
		for (int i = 0; i < weights.Length; i++)
		{
			w[i] = weights[i];
		}
		return Choose(w);
	}

	/// <summary>
	/// The enum member named by text; unlike Enum.Parse a missing or unknown name gives the
	/// default member instead of throwing.
	/// </summary>
	public static T ToEnum<T>(this string text) where T : struct
	{
		T value;
		if (text == null || System.Enum.TryParse<T>(text.Trim(), out value) == false)
		{
			return default(T);
		}
		return value;
	}

	/// <summary>
	/// Missing or malformed text gives 0 rather than throwing.
	/// </summary>
	public static int ToInt(this string text)
	{
		int value;
		if (text == null || int.TryParse(text.Trim(), System.Globalization.NumberStyles.Integer, System.Globalization.CultureInfo.InvariantCulture, out value) == false)
		{
			return 0;
		}
		return value;
	}

	/// <summary>
	/// Missing or malformed text gives 0 rather than throwing.
	/// </summary>
	public static float ToFloat(this string text)
	{
		float value;
		if (text == null || float.TryParse(text.Trim(), System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out value) == false)
		{
			return 0f;
		}
		return value;
	}

	public static bool RandomBoolean()
	{
		return Random.value < 0.5f;
	}

	/// <summary>
	/// A new list holding a clone of each element, so changing the copy leaves the source alone.
	/// </summary>
	public static List<T> Clone<T>(List<T> source) where T : System.ICloneable
	{
		if (source == null)
		{
			return null;
		}
		List<T> list = new List<T>(source.Count);
		foreach (T item in source)
		{
			list.Add(item == null ? item : (T)item.Clone());
		}
		return list;
	}

	/// <summary>
	/// Sets the layer of obj and of every object below it, inactive ones included.
	/// </summary>
	public static void SetLayerRecursively(GameObject obj, int layer)
	{
		foreach (Transform t in obj.GetComponentsInChildren<Transform>(true))
		{
			t.gameObject.layer = layer;
		}
	}
}
