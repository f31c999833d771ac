using UnityEngine;

/// <summary>
/// Shows the text of key in the current language; with an empty key the text mesh keeps whatever
/// was written into it.
/// </summary>
public class UIText : MonoBehaviour {
	public string key;
	public tk2dTextMesh textMesh;
	// Redrawn each frame, so a key change or a language change shows at once.
	void Update() {
		if(string.IsNullOrEmpty(key)) { return; }
		string text = Singleton<GameManager>.instance.GetText(key);
		if(textMesh.text != text) {
			textMesh.SetText(text);
		}
	}
}
