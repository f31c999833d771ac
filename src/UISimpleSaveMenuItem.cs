/*
 * Fills a save-slot row from a save state. A null state blanks the texts and hides the row.
 * Otherwise the row shows a label followed by the player name and becomes active.
 */
using UnityEngine;

public class UISimpleSaveMenuItem : MonoBehaviour {
	public UIMenuItem menuItem;
	public UITextMesh playerNameText;
	public UITextMesh playTimeText;
	public UITextMesh saveTypeText;

	public string filename;
	public long playTime;

	public void SetMenu(GameData.SaveState state) {
		if(state == null) {
			playerNameText.text = string.Empty;
			filename = string.Empty;
			playTimeText.text = string.Empty;
			gameObject.SetActive(false);
			saveTypeText.text = string.Empty;
			return;
		}
		// ファイル名.
		this.filename = state.filename;
		// プレイ時間.
		this.playTime = state.playTime;
		// デフォルトの番号.
		int defaultId = 0;
		string defaultIdString = string.Empty;

		// チェック.
		if(filename != null && filename != string.Empty) { 
			// 分解.
			string[] splits = filename.Split('_');
			// A number is shown only for names containing an underscore. For example, "7_save"
			// parses 7 and shows "0007", and a non-numeric first part leaves 0, giving "0000".
			if(splits.Length > 1) {
				defaultId = 0;
				int.TryParse(splits[0], out defaultId);
				defaultIdString = defaultId.ToString("0000");
			}
		}
		string typeString = string.Empty;
		// Normal saves, and any other type, show the padded number; auto and quick saves show a
		// fixed label instead.
		switch(state.saveType) {
		case GameData.SaveType.Normal:
		default:
			typeString = defaultIdString;
			break;
		case GameData.SaveType.Auto:
			typeString = "auto";
			break;
		case GameData.SaveType.Quick:
			typeString = "quick";
			break;
		}

		// プレイヤー名を、セットしてあげる.
		playerNameText.text = typeString + " " +  state.playerName;
		gameObject.SetActive(true);
	}
}
