using UnityEngine;

/// <summary>
/// Label of a menu entry: shows the text of a text key.
/// </summary>
public class UIMenuItemSetText : MonoBehaviour {
	public tk2dTextMesh textMesh;
	public void SetText(string key) {
		textMesh.SetText(Singleton<GameManager>.instance.GetText(key));
	}
}
