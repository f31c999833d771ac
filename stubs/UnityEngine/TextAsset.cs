// Stand-in for Unity's TextAsset (UnityEngine): a text file's contents.
namespace UnityEngine
{
	public class TextAsset : Object
	{
		public string text { get; private set; }
	}
}
