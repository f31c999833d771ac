// Stand-in for Rewired's UpdateLoopType: the update loop a delegate runs in (only Update here,
// the InputManager's).
namespace Rewired
{
	public enum UpdateLoopType
	{
		Update,
	}
}
