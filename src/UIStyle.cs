using UnityEngine;
using UnityEngine.UI;
using System;

/// <summary>
/// Font and text colours shared by the uGUI texts of the menus.
/// </summary>
[Serializable]
public class UIStyle {
	public enum ColorType {
		Text,
		DisableText
	}
	public Font font;
	public Color textColor = new Color(1.0f, 1.0f, 1.0f, 1.0f);
	public Color disableTextColor = new Color(0.5f, 0.5f, 0.5f, 1.0f);
	/// <summary>
	/// Without a font set, the text keeps its own.
	/// </summary>
	public void SetFont(Text text) {
		if(font == null) { return; }
		text.font = font;
	}
	public void SetColor(Text text, ColorType type) {
		text.color = type == ColorType.DisableText ? disableTextColor : textColor;
	}
}
