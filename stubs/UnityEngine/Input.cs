// Stand-in for Unity's Input (UnityEngine): keyboard keys set by the host (no device).
// The host calls SetKey/PressKey between frames; GetKeyDown is true during the next
// Engine.Step only, and cleared at the end of that frame.
using System.Collections.Generic;

namespace UnityEngine
{
	public static class Input
	{
		static readonly HashSet<KeyCode> held = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> down = new HashSet<KeyCode>();
		static readonly HashSet<KeyCode> pressed = new HashSet<KeyCode>();

		public static bool GetKeyDown(KeyCode key)
		{
			return down.Contains(key);
		}

		// Holds or releases a key; going down counts as a key-down in the next frame.
		public static void SetKey(KeyCode key, bool isHeld)
		{
			if (isHeld)
			{
				if (held.Add(key)) down.Add(key);
			}
			else
			{
				held.Remove(key);
			}
		}

		// A key pressed for one frame: down in the next frame, released after it.
		public static void PressKey(KeyCode key)
		{
			SetKey(key, true);
			pressed.Add(key);
		}

		internal static void EndFrame()
		{
			down.Clear();
			foreach (KeyCode k in pressed) held.Remove(k);
			pressed.Clear();
		}

		internal static void Reset()
		{
			held.Clear();
			down.Clear();
			pressed.Clear();
		}
	}
}
