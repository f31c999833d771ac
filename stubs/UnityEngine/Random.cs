// Stand-in for Unity's Random (UnityEngine): Range (int max exclusive, float max inclusive) and value.
namespace UnityEngine
{
	public static class Random
	{
		static System.Random random = new System.Random();

		// value: 0..1 inclusive.
		public static float value
		{
			get { return (float)(random.Next(0, 16777217) / 16777216.0); }
		}

		public static float Range(float min, float max)
		{
			return min + (max - min) * value;
		}

		public static int Range(int min, int max)
		{
			if (max <= min) return min;
			return random.Next(min, max);
		}

		// The host and tests set a seed for repeatable runs.
		public static void InitState(int seed)
		{
			random = new System.Random(seed);
		}
	}
}
