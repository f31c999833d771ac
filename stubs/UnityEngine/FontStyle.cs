// Stand-in for Unity's FontStyle (UnityEngine): a text's style.
namespace UnityEngine
{
	public enum FontStyle
	{
		Normal,
		Bold,
		Italic,
		BoldAndItalic
	}
}
