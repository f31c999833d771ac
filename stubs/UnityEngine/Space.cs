// Stand-in for Unity's Space (UnityEngine): whether a transform operation is in world or local space.
namespace UnityEngine
{
	public enum Space
	{
		World,
		Self
	}
}
