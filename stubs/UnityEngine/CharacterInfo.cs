// Stand-in for Unity's CharacterInfo (UnityEngine): a glyph's metrics in a font (see Font).
namespace UnityEngine
{
	public struct CharacterInfo
	{
		// Horizontal distance to the next character, in pixels.
		public int advance;
		// Glyph width (Unity's older name for the advance).
		public float width;
		// The font size the metrics are for.
		public int size;
	}
}
