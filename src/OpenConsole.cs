/*
 * Holds a key setting, F1 by default, editable on the component.
 */
using UnityEngine;

public class OpenConsole : MonoBehaviour
{
	public KeyCode OpenConsoleKey = KeyCode.F1;

	private void Update ()
	{

	}
}
