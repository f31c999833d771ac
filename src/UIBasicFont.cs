/*
 * Applies the current UI style's font once on Start, then sets the text color every frame, using
 * the disabled color while the linked menu item is disabled or inactive.
 */
using UnityEngine;
using UnityEngine.UI;

public class UIBasicFont : MonoBehaviour {
	[SerializeField]
	private Text text;
	[SerializeField]
	private UIMenuItem menuItem;
	private void  SetFont() {
		UIManager.currentStyle.SetFont(text);
	}
	private void SetColor() {
		// Without a menu item, the normal text color is always used.
		if(menuItem == null) { 
			UIManager.currentStyle.SetColor(text, UIStyle.ColorType.Text);
		} else if(!menuItem.isEnabled || !menuItem.isActive) {
			UIManager.currentStyle.SetColor(text, UIStyle.ColorType.DisableText);
		} else { 
			UIManager.currentStyle.SetColor(text, UIStyle.ColorType.Text);
		}
	}
	// Use this for initialization
	void Start () {
		SetFont();
	}
	
	// Update is called once per frame
	void Update () {
		SetColor();
	}
}
