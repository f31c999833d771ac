// Stand-in for Unity's EventType (UnityEngine): the kind of a GUI event.
namespace UnityEngine
{
	public enum EventType
	{
		Repaint
	}
}
