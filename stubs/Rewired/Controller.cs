// Stand-in for Rewired's Controller: an input device (keyboard, joystick); the element maps and
// the last active controller refer to it.
namespace Rewired
{
	public class Controller
	{
	}
}
