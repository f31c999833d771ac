// Stand-in for Unity's AudioClip (UnityEngine): a sound's name, length and sample rate (no
// sound data). The host makes clips with the constructor.
namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name, float length, int frequency)
		{
			this.name = name;
			this.length = length;
			this.frequency = frequency;
		}

		// Seconds.
		public float length { get; private set; }
		// Samples per second.
		public int frequency { get; private set; }
	}
}
