// Stand-in for Unity's GUISkin (UnityEngine): the styles GUI draws with.
namespace UnityEngine
{
	public class GUISkin
	{
		public GUIStyle label { get; } = new GUIStyle();
	}
}
