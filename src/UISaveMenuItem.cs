/*
 * Shows one save state in a slot row: player name, time stamp, level, play time, location, save
 * type, companions, equipment and clear icons. Passing null clears the texts and hides the row.
 * Start and OnDisable do this, so rows begin and leave empty until filled.
 */
using System.Collections.Generic;
using UnityEngine;

public class UISaveMenuItem : MonoBehaviour
{
	public UIMenuItem menuItem;
	public UITextMesh playerNameText;
	public UITextMesh timestampText;
	public UITextMesh playTimeText;
	public UITextMesh locationText;
	public UITextMesh saveTypeText;
	public UITextMesh levelText;
	public List<int> companions;
	public List<int> eqipments;
	public List<tk2dSprite> clearIcons;
	public string filename;
	public long playTime;
	public int level;
	public string timestamp;
	public UICompanionIcon companionIcon;
	public UIPlayerEquipmentView playerEquipmentView;
	public tk2dSprite future;
	public bool isFuture;
	public int clearCount;
	public GameData.SaveType saveType;
	void Start()
	{
		SetMenu(null);
	}

	void OnDisable()
	{
		SetMenu(null);
	}

	public void SetMenu(GameData.SaveState state)
	{
		if (state == null)
		{
			playerNameText.text = string.Empty;
			filename = string.Empty;
			timestampText.text = string.Empty;
			locationText.text = string.Empty;
			playTimeText.text = string.Empty;
			gameObject.SetActive(false);
			playerEquipmentView.SetNone();
			return;
		}
		playerNameText.text = state.playerName;
		timestampText.text = state.timestamp;
		filename = state.filename;
		companions = state.companions;
		eqipments = state.eqipments;
		playTime = state.playTime;
		saveType = state.saveType;
		isFuture = state.isFuture;
		clearCount = state.clearCount;
		level = state.level;
		if (isFuture)
		{
			future.gameObject.SetActive(true);
		}
		else
		{
			future.gameObject.SetActive(false);
		}
		// One icon per clear: a clearCount of 2 with three icons shows the first two.
		for (int i = 0; i < clearIcons.Count; i++)
		{
			if(clearCount >= i + 1)
			{
				clearIcons[i].gameObject.SetActive(true);
			}
			else
			{
				clearIcons[i].gameObject.SetActive(false);
			}
		}
		playerEquipmentView.gameObject.SetActive(true);
		companionIcon.SetCompanions(companions);
		// Equipment sprites are set only when the list is not null.
		if (eqipments != null)
		{
			playerEquipmentView.SetSprite(eqipments.ToArray());
		}
		levelText.text = string.Empty + level;
		// Play time is split by PlayTimer and shown as zero-padded hh:mm:ss.
		playTimeText.text = string.Format("{0:D2}:{1:D2}:{2:D2}", PlayTimer.GetHours(playTime), PlayTimer.GetMinutes(playTime), PlayTimer.GetSeconds(playTime));
		// mapID is zero-based here, so mapID 0 reads the text key "MAP1".
		locationText.text = Singleton<GameManager>.instance.GetText("MAP" + (state.mapID + 1));
		switch (saveType)
		{
			case GameData.SaveType.Normal:
				saveTypeText.text = string.Empty;
				break;
			case GameData.SaveType.Auto:
				saveTypeText.text = "AUTO SAVE";
				break;
			case GameData.SaveType.Quick:
				saveTypeText.text = "QUICK SAVE";
				break;
		}
		gameObject.SetActive(true);
	}
}
