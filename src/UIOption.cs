/*
 * Runs the options screen: left/right input on the selected row steps a language, difficulty,
 * color-mode or display-mode index, and holding the horizontal axis on a volume row changes sound
 * or music by one step per frame. Start subscribes to the menu and ControllerManager events,
 * builds the menu items and loads every index from the GameManager's current settings through
 * RefreshMenu. Update writes the chosen values to their labels each frame. Index choices take
 * effect only when the row is used (UseItem), while volume steps go straight into systemData. The
 * selectWait timer restarts on every row change and blocks input for 0.2 s afterwards.
 */
using UnityEngine;
using System.Collections.Generic;
using Rewired;

public class UIOption : MonoBehaviour
{
	//----------------------------------------------------
	public UIBasicMenu menu;
	public tk2dUIScrollbar sound;
	public tk2dUIScrollbar music;
	public UIText languageType;
	public List<string> languages;
	public int languageIndex = 0;
	public int setVolume = 5;
	public int musicVolume = 0;
	public int soundVolume = 0;
	public int beforeMusicVolume = 0;
	public int beforeSoundVolume = 0;
	/// <summary>
	/// Set by SetSoundVolume and SetMusicVolume and cleared 0.1 s later by ChangeValue, so the
	/// scrollbar callbacks do not read back a bar that this code has just moved.
	/// </summary>
	public bool changeVolume = false;
	/// <summary>
	/// True as soon as the shown language, sound or music value differs from the stored setting;
	/// the checks stop at the first difference.
	/// </summary>
	public bool changeValue
	{
		get
		{
			if (languages[languageIndex] != GameManager.language)
			{
				return true;
			}
			if (Singleton<GameManager>.instance.systemData.sound != soundVolume)
			{
				return true;
			}
			if (Singleton<GameManager>.instance.systemData.music != musicVolume)
			{
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// Only the null check looks at item; which setting is applied depends on the name of
	/// menu.selectedItem.
	/// </summary>
	void UseItem(UIMenuItem item)
	{
		if (item == null)
		{
			return;
		}
		if (!menu.isEnabled)
		{
			return;
		}
		if (menu.selectedItem.name == "Language")
		{
			GameManager.SetLanguage(languages[languageIndex]);
		}
		if (menu.selectedItem.name == "Difficulty")
		{
			GameManager.difficulty = CustomUtility.ToEnum<GameManager.Difficulty>(difficulty[difficultyIndex]);
		}
		if (menu.selectedItem.name == "ColorMode")
		{
			GameManager.SetColorMode(colorModeList[colorModeIndex]);
		}
		if (menu.selectedItem.name == "DisplayMode")
		{
			// Passes the index rather than the list entry; RefreshMenu maps fullscreen to 1 and
			// windowed to 0, so displayModeList must follow that order.
			GameManager.SetDisplayMode(displayModeIndex);
		}
	}
	void MenuClose()
	{
		menu.Close();
	}
	void MenuEnable()
	{
		menu.isEnabled = true;
	}
	void ChangeValue()
	{
		changeVolume = false;
	}
	/// <summary>
	/// Adds value to the stored volume and clamps it to 0..100, so 100 + 1 stays 100 and 0 - 1
	/// stays 0. The result is mirrored to the bar as a fraction, for example 45 becomes 0.45.
	/// </summary>
	void SetSoundVolume(int value)
	{
		int volume = Singleton<GameManager>.instance.systemData.sound;
		volume += value;
		if (volume < 0)
		{
			volume = 0;
		}
		if (volume > 100)
		{
			volume = 100;
		}
		Singleton<GameManager>.instance.systemData.sound = volume;
		changeVolume = true;
		sound.Value = Singleton<GameManager>.instance.systemData.sound / 100f;
		soundVolume = (int)(sound.Value * 100);
		// Restarting the invoke keeps changeVolume set until 0.1 s after the last step, because a
		// held axis calls this every frame.
		if (IsInvoking("ChangeValue"))
		{
			CancelInvoke("ChangeValue");
		}
		Invoke("ChangeValue", 0.1f);
	}
	void SetMusicVolume(int value)
	{
		int volume = Singleton<GameManager>.instance.systemData.music;
		volume += value;
		if (volume < 0)
		{
			volume = 0;
		}
		if (volume > 100)
		{
			volume = 100;
		}
		Singleton<GameManager>.instance.systemData.music = volume;
		changeVolume = true;
		music.Value = Singleton<GameManager>.instance.systemData.music / 100f;
		musicVolume = (int)(music.Value * 100);
		if (IsInvoking("ChangeValue"))
		{
			CancelInvoke("ChangeValue");
		}
		Invoke("ChangeValue", 0.1f);
	}
	/// <summary>
	/// Wraps at both ends: with three languages, 0 - 1 becomes 2 and 2 + 1 becomes 0. The
	/// difficulty, color and display setters below follow the same rule.
	/// </summary>
	void SetLanguage(int value)
	{
		languageIndex += value;
		if (languageIndex < 0)
		{
			languageIndex = languages.Count - 1;
		}
		if (languageIndex >= (languages.Count))
		{
			languageIndex = 0;
		}
	}
	public void PreviousLanguage()
	{
		SetLanguage(-1);
	}

	public void NextLanguage()
	{
		SetLanguage(+1);
	}

	public UIText difficultyType;
	public List<string> difficulty;
	public int difficultyIndex = 0;
	void SetDifficulty(int value)
	{
		difficultyIndex += value;
		if (difficultyIndex < 0)
		{
			difficultyIndex = difficulty.Count - 1;
		}
		if (difficultyIndex >= (difficulty.Count))
		{
			difficultyIndex = 0;
		}
	}
	public void PreviousDifficulty()
	{
		SetDifficulty(-1);
	}

	public void NextDifficulty()
	{
		SetDifficulty(+1);
	}

	//カラーモード
	public int colorModeIndex = 0;
	public List<string> colorModeList;
	public UIText colorMode;
	void SetColorMode(int value)
	{
		colorModeIndex += value;
		if (colorModeIndex < 0)
		{
			colorModeIndex = colorModeList.Count - 1;
		}
		if (colorModeIndex >= (colorModeList.Count))
		{
			colorModeIndex = 0;
		}
	}
	public void PreviousColorMode()
	{
		SetColorMode(-1);
	}

	public void NextColorMode()
	{
		SetColorMode(+1);
	}

	// Display
	public int displayModeIndex = 0;
	public List<string> displayModeList;
	public UIText displayMode;
	void SetDisplay(int value)
	{
		displayModeIndex += value;
		if (displayModeIndex < 0)
		{
			displayModeIndex = displayModeList.Count - 1;
		}
		if (displayModeIndex >= (displayModeList.Count))
		{
			displayModeIndex = 0;
		}
	}
	public void PreviousDisplayMode()
	{
		SetDisplay(-1);
	}

	public void NextDisplayMode()
	{
		SetDisplay(+1);
	}
	//----------------------------------------------------
	Timer selectWait;
	void Awake()
	{
		// Created in Awake because OnEnable runs before Start and calls RefreshMenu, which starts
		// this timer.
		selectWait = new Timer();
		selectWait.time = 0.2f;
	}
	void Start()
	{
		menu.OnSelectItem += HandleOnSelectItem;
		menu.OnUseSelectItem += HandleOnUseSelectItem;
		Singleton<ControllerManager>.instance.OnLeft += HandleOnLeft;
		Singleton<ControllerManager>.instance.OnRight += HandleOnRight;
		colorModeList = Singleton<GameManager>.instance.gameColorMode.colorModeList;
		// The items must exist before RefreshMenu reads menu.selectedItem.
		menu.menu.CreateMenuItems();
		RefreshMenu();
	}
	void OnDestroy()
	{
		// The ControllerManager may already be gone at shutdown, so the handlers are removed only
		// while it still exists.
		if (Singleton<ControllerManager>.instance != null)
		{
			Singleton<ControllerManager>.instance.OnLeft -= HandleOnLeft;
			Singleton<ControllerManager>.instance.OnRight -= HandleOnRight;
		}
	}

	void HandleOnUseSelectItem(UIMenuItem obj)
	{
		UseItem(obj);
	}

	void HandleOnSelectItem(UIMenuItem item)
	{
		selectWait.StartTimer();
	}

	/// <summary>
	/// Handles discrete left presses for the option rows; volume rows are driven by the axis
	/// polling in Update.
	/// </summary>
	void HandleOnLeft()
	{
		if (menu.selectedItem == null)
		{
			return;
		}
		// The ControllerManager subscription stays active while this panel is hidden, so events
		// are ignored unless the object is active.
		if (!gameObject.activeSelf)
		{
			return;
		}
		if (!selectWait.isFinished)
		{
			return;
		}
		if (menu.selectedItem.name == "Language")
		{
			PreviousLanguage();
		}
		if (menu.selectedItem.name == "Difficulty")
		{
			PreviousDifficulty();
		}
		if (menu.selectedItem.name == "ColorMode")
		{
			PreviousColorMode();
		}
		if (menu.selectedItem.name == "DisplayMode")
		{
			PreviousDisplayMode();
		}
	}

	void HandleOnRight()
	{
		if (menu.selectedItem == null)
		{
			return;
		}
		if (!gameObject.activeSelf)
		{
			return;
		}
		if (!selectWait.isFinished)
		{
			return;
		}
		if (menu.selectedItem.name == "Language")
		{
			NextLanguage();
		}
		if (menu.selectedItem.name == "Difficulty")
		{
			NextDifficulty();
		}
		if (menu.selectedItem.name == "ColorMode")
		{
			NextColorMode();
		}
		if (menu.selectedItem.name == "DisplayMode")
		{
			NextDisplayMode();
		}
	}

	void HandleOnLeftPress()
	{
		if (menu.selectedItem == null)
		{
			return;
		}
		if (!selectWait.isFinished)
		{
			return;
		}
		if (menu.selectedItem.name == "SoundVolume")
		{
			SetSoundVolume(-1);
		}
		if (menu.selectedItem.name == "MusicVolume")
		{
			SetMusicVolume(-1);
		}
	}

	void HandleOnRightPress()
	{
		if (menu.selectedItem == null)
		{
			return;
		}
		if (!selectWait.isFinished)
		{
			return;
		}
		if (menu.selectedItem.name == "SoundVolume")
		{
			SetSoundVolume(1);
		}
		if (menu.selectedItem.name == "MusicVolume")
		{
			SetMusicVolume(1);
		}
	}

	/// <summary>
	/// Copies the bar position into soundVolume and systemData, so 0.3 becomes 30. This is skipped
	/// while changeVolume is set.
	/// </summary>
	void SetScrollBarSoundVolume()
	{
		if (changeVolume)
		{
			return;
		}
		soundVolume = (int)(sound.Value * 100);
		Singleton<GameManager>.instance.systemData.sound = soundVolume;
	}

	void SetScrollBarMusicVolume()
	{
		if (changeVolume)
		{
			return;
		}
		musicVolume = (int)(music.Value * 100);
		Singleton<GameManager>.instance.systemData.music = musicVolume;
	}

	void Update()
	{
		if (!gameObject.activeSelf)
		{
			return;
		}
		languageType.key = languages[languageIndex];

		if(difficultyType != null)difficultyType.key = "Difficulty_" + difficulty[difficultyIndex];
		// Color modes are shown as 1-based numbers, so index 2 shows " 3".
		colorMode.textMesh.text = " " + (colorModeIndex + 1);
		displayMode.key = "DisplayMode_" + displayModeList[displayModeIndex];

		selectWait.UpdateTimer();
		// Polled only after the select wait has finished. While the axis is held, each frame adds
		// or removes one volume step.
		if (selectWait.isFinished)
		{
			Player player = ReInput.players.GetPlayer(0);
			float ax = player.GetAxis("Move Horizontal");

			if (ax < 0)
			{
				HandleOnLeftPress();
			}
			else if (ax > 0)
			{
				HandleOnRightPress();
			}
		}
	}

	/// <summary>
	/// false restores the volumes captured in OnEnable; true stores the current fields.
	/// </summary>
	void SetOption(bool ok)
	{
		if (ok == false)
		{
			Singleton<GameManager>.instance.systemData.music = beforeMusicVolume;
			Singleton<GameManager>.instance.systemData.sound = beforeSoundVolume;
		}
		else
		{
			Singleton<GameManager>.instance.systemData.music = musicVolume;
			Singleton<GameManager>.instance.systemData.sound = soundVolume;
		}
	}

	/// <summary>
	/// Syncs the bars to the stored volumes and writes the values read back from the bars into
	/// systemData. That way the fields, the bars and the stored values agree before the before*
	/// snapshot is taken.
	/// </summary>
	void OnEnable()
	{
		RefreshMenu();
		sound.Value = Singleton<GameManager>.instance.systemData.sound / 100f;
		music.Value = Singleton<GameManager>.instance.systemData.music / 100f;
		soundVolume = (int)(sound.Value * 100);
		musicVolume = (int)(music.Value * 100);
		Singleton<GameManager>.instance.systemData.sound = soundVolume;
		Singleton<GameManager>.instance.systemData.music = musicVolume;

		beforeSoundVolume = Singleton<GameManager>.instance.systemData.sound;
		beforeMusicVolume = Singleton<GameManager>.instance.systemData.music;
	}

	/// <summary>
	/// Closing the panel always stores the current volumes.
	/// </summary>
	void OnDisable()
	{
		SetOption(true);
	}
	/// <summary>
	/// Restarts the select wait and finds each index from the current settings. When a value is not
	/// in its list, IndexOf returns -1 and the index falls back to 0.
	/// </summary>
	public void RefreshMenu()
	{
		HandleOnSelectItem(menu.selectedItem);
		languageIndex = languages.IndexOf(Singleton<GameManager>.instance.systemData.language);
		if (languageIndex == -1)
		{
			languageIndex = 0;
		}

		difficultyIndex = difficulty.IndexOf(GameManager.difficulty.ToString());
		if (difficultyIndex == -1)
		{
			difficultyIndex = 0;
		}

		colorModeIndex = colorModeList.IndexOf(Singleton<GameManager>.instance.gameColorMode.currentColorMode.name);
		if(colorModeIndex == -1)
		{
			colorModeIndex = 0;
		}

		GameManager.GetDisplayMode();
		if (Singleton<GameManager>.instance.systemData.fullscreen)
		{
			displayModeIndex = 1;
		}
		else
		{
			displayModeIndex = 0;
		}

	}
}
