// Stand-in for Unity's Font (UnityEngine): a font known by name and default size. There is no
// glyph data, so metrics are a monospace approximation: a narrow (ASCII or half-width) character
// advances half the size, any other character the full size; a line is size + size/4 high.
namespace UnityEngine
{
	public class Font : Object
	{
		// The size a text that gives none is measured at.
		public int fontSize { get; set; } = 16;

		// No font texture here: every character is at hand at any size and style.
		public void RequestCharactersInTexture(string characters, int size, FontStyle style)
		{
		}

		public bool GetCharacterInfo(char ch, out CharacterInfo info, int size, FontStyle style)
		{
			info = new CharacterInfo();
			info.size = size;
			info.advance = Advance(ch, size);
			info.width = info.advance;
			return true;
		}

		internal static int Advance(char ch, int size)
		{
			bool narrow = ch < 0x1100 || (ch >= 0xFF61 && ch <= 0xFFDC);
			return narrow ? (size + 1) / 2 : size;
		}

		internal static int LineHeight(int size)
		{
			return size + size / 4;
		}

		// Width of one line of text at that size.
		internal static int Width(string line, int size)
		{
			int width = 0;
			foreach (char c in line) width += Advance(c, size);
			return width;
		}
	}
}
