// Stand-in for Rewired's InputActionEventType: the input events a delegate can ask for.
namespace Rewired
{
	public enum InputActionEventType
	{
		ButtonJustPressed,
		ButtonPressed,
		ButtonJustReleased,
	}
}
