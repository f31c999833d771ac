// Stand-in for Unity's TextGenerationSettings (UnityEngine): what a TextGenerator lays text out with.
namespace UnityEngine
{
	public struct TextGenerationSettings
	{
		public Font font;
		public int fontSize;
		public float scaleFactor;
	}
}
