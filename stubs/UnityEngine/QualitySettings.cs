// Stand-in for Unity's QualitySettings (UnityEngine): the quality level names and the current level.
namespace UnityEngine
{
	public static class QualitySettings
	{
		static int level = 5;

		public static string[] names { get { return new string[] { "Fastest", "Fast", "Simple", "Good", "Beautiful", "Fantastic" }; } }

		public static int GetQualityLevel()
		{
			return level;
		}
	}
}
