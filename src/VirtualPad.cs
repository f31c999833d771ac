/*
 * Forwards hide, timed hide and show requests to both the menu button hider and the joystick
 * hider, so the two change together.
 */
using UnityEngine;

public class VirtualPad : Singleton<VirtualPad> {
	public HideMenuButton hideMenuButton;
	public HideJoyStick hideJoyStick;


	public void Hide( float time ){
		hideMenuButton.Hide (time);
		hideJoyStick.Hide (time);
	}

	public void Hide( ){
		hideMenuButton.Hide ();
		hideJoyStick.Hide ();
	}

	public void Visible () {
		hideMenuButton.Visible ();
		hideJoyStick.Visible ();
	}

	void Start () {
	}

	void Update () {

	}
}
