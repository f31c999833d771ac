// Stand-in for Unity's TextGenerator (UnityEngine): lays text out with Font's metrics.
namespace UnityEngine
{
	public class TextGenerator
	{
		// Lays the text out; false if it cannot (no font). Nothing is drawn, so there are no
		// glyphs to keep.
		public bool Populate(string str, TextGenerationSettings settings)
		{
			return settings.font != null;
		}

		// Width of the widest line unwrapped, in units of the settings' scale.
		public float GetPreferredWidth(string str, TextGenerationSettings settings)
		{
			int size = settings.fontSize > 0 ? settings.fontSize : (settings.font != null ? settings.font.fontSize : 0);
			int widest = 0;
			foreach (string line in str.Split('\n'))
			{
				int w = Font.Width(line, size);
				if (w > widest) widest = w;
			}
			float scale = settings.scaleFactor > 0f ? settings.scaleFactor : 1f;
			return widest / scale;
		}
	}
}
