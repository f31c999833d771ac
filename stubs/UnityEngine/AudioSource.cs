// Stand-in for Unity's AudioSource (UnityEngine): holds its clip, volume and pitch; Play, Pause
// and Stop set isPlaying, and the playing position (time) runs with game time, looping or ending
// at the clip's length (no sound).
namespace UnityEngine
{
	public class AudioSource : Behaviour
	{
		float position;

		public AudioClip clip { get; set; }
		public float volume { get; set; } = 1f;
		public float pitch { get; set; } = 1f;
		public bool loop { get; set; }
		bool playing;
		bool paused;

		// False while paused, as in Unity.
		public bool isPlaying
		{
			get { return playing && !paused; }
		}

		// Seconds into the clip.
		public float time
		{
			get { return position; }
			set { position = value < 0f ? 0f : value; }
		}

		// Starts the clip from the beginning, or resumes it if paused.
		public void Play()
		{
			if (clip == null) return;
			if (!paused) position = 0f;
			playing = true;
			paused = false;
		}

		public void Pause()
		{
			if (playing) paused = true;
		}

		public void Stop()
		{
			playing = false;
			paused = false;
			position = 0f;
		}

		// Called by Engine each frame.
		internal void Advance(float deltaTime)
		{
			if (!isPlaying || paused || clip == null || !isActiveAndEnabled) return;
			position += deltaTime * pitch;
			if (position < clip.length) return;
			if (loop && clip.length > 0f)
				position %= clip.length;
			else
				Stop();
		}
	}
}
