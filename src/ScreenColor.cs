/*
 * Fills the screen with a color sprite, either set at once or eased over time by EaseColor during
 * Update.
 */
using UnityEngine;

public class ScreenColor : MonoBehaviour {

	public EaseColor easeColor;
	public tk2dSprite sprite;
	public Color color;
	public bool isChanging;

	public void SetColor(Color color) {
		this.color = color;
		sprite.color = color;
		// A fully transparent color turns the sprite object off, and any other alpha turns it on.
		if (color.a == 0f) {
			sprite.gameObject.SetActive(false);
		} else {
			sprite.gameObject.SetActive(true);
		}
	}

	public void ChangeColor(Color to, float time) {
		// Starts from the color already shown.
		Color from = sprite.color;
		easeColor.time = time;
		easeColor.from = from;
		easeColor.to = to;
		easeColor.Start();
		isChanging = true;
	}

	public void ChangeColor(Color to, Color from, float time) {
		// Jumps to from before the ease starts.
		sprite.color = from;
		easeColor.time = time;
		easeColor.from = from;
		easeColor.to = to;
		easeColor.Start();
		isChanging = true;
	}

	// Use this for initialization
	void Start () {
		SetColor(color);
	}
	
	// Update is called once per frame
	void Update () {
		if (!isChanging) {
			return;
		}
		// Each frame steps the ease, applies its value, and stops once it reports the end.
		easeColor.Update();
		SetColor(easeColor.value);
		if (easeColor.isEnded) {
			isChanging = false;
		}
	}
}
