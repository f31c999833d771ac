// Stand-in for Unity's Screen (UnityEngine): a fixed 1280x720 screen (no display here);
// fullScreen holds what the game sets.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width { get { return currentResolution.width; } }
		public static int height { get { return currentResolution.height; } }
		// The assumed screen's dots per inch.
		public static float dpi { get { return 96f; } }
		public static bool fullScreen { get; set; }
		public static Resolution currentResolution { get { return new Resolution(1280, 720, 60); } }
	}
}
