// Stand-in for Unity's FontStyle (UnityEngine): a text's style (texts here keep the plain one).
namespace UnityEngine
{
	public enum FontStyle
	{
		Normal
	}
}
