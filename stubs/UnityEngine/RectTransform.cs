// Stand-in for Unity's RectTransform (UnityEngine): the transform of a UI object, holding the
// size of its rectangle. A UI component (UnityEngine.UI) turns its object's Transform into one.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 sizeDelta { get; set; } = new Vector2(100f, 100f);
	}
}
