// Stand-in for Unity's UI Text (UnityEngine.UI): holds its text, font, size, style and colour (nothing
// is drawn); its object's transform is a RectTransform.
namespace UnityEngine.UI
{
	public class Text : MonoBehaviour
	{
		public string text { get; set; } = "";
		public Font font { get; set; }
		public int fontSize { get; set; } = 14;
		public FontStyle fontStyle { get; set; }
		public Color color { get; set; } = new Color(50f / 255f, 50f / 255f, 50f / 255f, 1f);

		public RectTransform rectTransform
		{
			get { return transform as RectTransform; }
		}

		// The settings to lay this text out with (unwrapped, so the box's size does not matter).
		public TextGenerationSettings GetGenerationSettings(Vector2 extents)
		{
			TextGenerationSettings s = new TextGenerationSettings();
			s.font = font;
			s.fontSize = fontSize;
			s.scaleFactor = 1f;
			return s;
		}
	}
}
