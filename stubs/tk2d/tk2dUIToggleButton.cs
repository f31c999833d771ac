// Stand-in for 2D Toolkit's tk2dUIToggleButton: a button that is on or off.
using UnityEngine;

public class tk2dUIToggleButton : MonoBehaviour
{
	[SerializeField] bool isOn;

	public bool IsOn
	{
		get { return isOn; }
		set { isOn = value; }
	}
}
