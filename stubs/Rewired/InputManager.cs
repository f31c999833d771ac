// Stand-in for Rewired's InputManager: the scene object that runs the input system. Its Update
// advances every player one frame (button edges, axes, input event delegates), so the host makes
// it first to have it run before the game's scripts. XboxJoystick reads a pad's left stick and
// d-pad: the stick is the joystick's player's "Move Horizontal"/"Move Vertical" actions, the
// d-pad what the host sets with SetDirectionalPad.
using System.Collections.Generic;
using UnityEngine;

namespace Rewired
{
	public class InputManager : MonoBehaviour
	{
		public static class XboxJoystick
		{
			static readonly Dictionary<int, Vector2> directionalPads = new Dictionary<int, Vector2>();

			public static Vector2 GetLeftStickAxisRaw(int joystick)
			{
				return ReInput.players.GetPlayer(joystick).GetAxis2D("Move Horizontal", "Move Vertical");
			}

			public static Vector2 GetDirectionalPadAxisRaw(int joystick)
			{
				Vector2 pad;
				return directionalPads.TryGetValue(joystick, out pad) ? pad : Vector2.zero;
			}

			// Host: the d-pad of that joystick, each axis -1, 0 or 1.
			public static void SetDirectionalPad(int joystick, Vector2 direction)
			{
				directionalPads[joystick] = new Vector2(Step(direction.x), Step(direction.y));
			}

			static float Step(float value)
			{
				return value > 0 ? 1f : value < 0 ? -1f : 0f;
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
