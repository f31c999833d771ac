// Stand-in for Unity's Time (UnityEngine): game time, advanced by Engine.Step.
namespace UnityEngine
{
	public static class Time
	{
		static float _timeScale = 1f;

		// Seconds of game time since the start (scaled by timeScale).
		public static float time { get; internal set; }
		// Game time of the current frame (unscaledDeltaTime * timeScale).
		public static float deltaTime { get; internal set; }
		// Real length of the current frame, unaffected by timeScale.
		public static float unscaledDeltaTime { get; internal set; }

		public static float timeScale
		{
			get { return _timeScale; }
			set { _timeScale = value < 0f ? 0f : value; }
		}

		internal static void Reset()
		{
			time = 0f;
			deltaTime = 0f;
			unscaledDeltaTime = 0f;
			_timeScale = 1f;
		}

		internal static void Advance(float dt)
		{
			unscaledDeltaTime = dt;
			deltaTime = dt * _timeScale;
			time += deltaTime;
		}
	}
}
