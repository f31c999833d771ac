// Stand-in for Unity's GUIStyle (UnityEngine): how GUI text is laid out, with Font's metrics.
namespace UnityEngine
{
	public class GUIStyle
	{
		public int fontSize { get; set; } = 13;

		// Height of the content's text wrapped to the given width (lines times line height).
		public float CalcHeight(GUIContent content, float width)
		{
			int lines = 0;
			foreach (string line in content.text.Split('\n'))
			{
				int w = Font.Width(line, fontSize);
				lines += width > 0f && w > width ? Mathf.CeilToInt(w / width) : 1;
			}
			return lines * Font.LineHeight(fontSize);
		}
	}
}
