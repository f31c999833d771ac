// Stand-in for Rewired's Controller: an input device (keyboard, joystick), by name.
namespace Rewired
{
	public class Controller
	{
		public readonly string name;

		public Controller(string name)
		{
			this.name = name;
		}
	}
}
