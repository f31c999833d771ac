// Stand-in for Rewired's InputManager: the scene object that runs the input system. Its Update
// advances every player one frame (button edges, axes, input event delegates), so the host makes
// it first to have it run before the game's scripts. XboxJoystick reads a pad's left stick and
// d-pad: the stick is the joystick's player's "Move Horizontal"/"Move Vertical" actions; no pad is
// attached, so the d-pad rests.
using UnityEngine;

namespace Rewired
{
	public class InputManager : MonoBehaviour
	{
		public static class XboxJoystick
		{
			public static Vector2 GetLeftStickAxisRaw(int joystick)
			{
				return ReInput.players.GetPlayer(joystick).GetAxis2D("Move Horizontal", "Move Vertical");
			}

			// No pad is attached: its d-pad is never pressed.
			public static Vector2 GetDirectionalPadAxisRaw(int joystick)
			{
				return Vector2.zero;
			}
		}

		internal static InputManager current;

		void Awake()
		{
			if (current != null && current != this)
			{
				Debug.LogWarning("Rewired: a second Input Manager was removed");
				Destroy(this);
				return;
			}
			if (current == null && !ReferenceEquals(current, null))
			{
				ReInput.Restart();
			}
			current = this;
		}

		void Update()
		{
			if (current == this)
			{
				ReInput.Tick();
			}
		}
	}
}
