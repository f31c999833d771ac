// Stand-in for EasyTouch's EasyJoystick: the on-screen touch stick. Nothing is touched here; the
// stick's axis (-1 .. 1 each way) is held as set. This stand-in has no speed scaling, so the
// stick's value is its axis.
using UnityEngine;

public class EasyJoystick : MonoBehaviour
{
	[SerializeField] Vector2 joystickAxis;

	public Vector2 JoystickAxis
	{
		get { return joystickAxis; }
		set { joystickAxis = new Vector2(Mathf.Clamp(value.x, -1f, 1f), Mathf.Clamp(value.y, -1f, 1f)); }
	}

	public Vector2 JoystickValue
	{
		get { return joystickAxis; }
	}
}
