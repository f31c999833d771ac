// Stand-in for Unity's GUIContent (UnityEngine): the text of a GUI element.
namespace UnityEngine
{
	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}
}
