// Stand-in for Rewired's InputActionEventData: what an input event delegate receives. The game's
// handlers read nothing from it, so it carries nothing.
namespace Rewired
{
	public struct InputActionEventData
	{
	}
}
