// The host's `screen` command: what would be drawn now, read from the objects' state: the
// player's map, tile and health, the camera's position, the open menus with their entries and
// cursor, the music, each active text mesh's text and each active sprite by name and position.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;

static class ScreenView
{
	public static void Print()
	{
		StringBuilder s = new StringBuilder();
		s.AppendLine("time " + Time.time.ToString("0.00", CultureInfo.InvariantCulture) + " s" + (Time.timeScale == 0 ? " (paused)" : ""));
		PrintPlayer(s);
		// Where the main camera looks from (a screen shake moves it).
		Vector3 camera = GameCamera.main.transform.position;
		s.AppendLine("camera at (" + F(camera.x) + ", " + F(camera.y) + ")");
		PrintMenus(s);
		PrintMusic(s);
		List<GameObject> shown = Engine.objects.Where(g => g.activeInHierarchy).ToList();
		s.AppendLine("texts:");
		foreach (GameObject g in shown)
		{
			tk2dTextMesh mesh = g.GetComponent<tk2dTextMesh>();
			if (mesh != null && mesh.enabled && mesh.text.Length > 0) s.AppendLine("  " + Path(g) + ": \"" + mesh.text.Replace("\n", "\\n") + "\"");
			// uGUI texts too (the enemies' behaviour labels in developer mode), but once where a
			// UITextMesh drives a tk2d text beside it with the same text (the prompts).
			UnityEngine.UI.Text uiText = g.GetComponent<UnityEngine.UI.Text>();
			bool shownBeside = uiText != null && g.transform.parent != null && g.transform.parent.GetComponentsInChildren<tk2dTextMesh>().Any(m => m.text == uiText.text);
			if (uiText != null && uiText.enabled && !string.IsNullOrEmpty(uiText.text) && !shownBeside) s.AppendLine("  " + Path(g) + ": \"" + uiText.text.Replace("\n", "\\n") + "\" (ui)");
		}
		foreach (GameObject g in shown)
		{
			tk2dUIScrollbar scrollbar = g.GetComponent<tk2dUIScrollbar>();
			tk2dUIProgressBar bar = g.GetComponent<tk2dUIProgressBar>();
			if (scrollbar != null) s.AppendLine("  " + Path(g) + ": bar " + F(scrollbar.Value));
			if (bar != null) s.AppendLine("  " + Path(g) + ": bar " + F(bar.Value));
		}
		s.AppendLine("sprites:");
		foreach (GameObject g in shown)
		{
			tk2dBaseSprite sprite = g.GetComponent<tk2dBaseSprite>();
			if (sprite == null || !sprite.enabled || sprite.CurrentSprite == null || sprite.CurrentSprite.name == "") continue;
			Vector3 p = g.transform.position;
			// An animated sprite is named with its animation library (the character).
			tk2dSpriteAnimator animator = g.GetComponent<tk2dSpriteAnimator>();
			string library = animator != null && animator.Library != null ? animator.Library.name + ":" : "";
			s.AppendLine("  " + Path(g) + ": " + library + sprite.CurrentSprite.name + " at (" + F(p.x) + ", " + F(p.y) + ")" + (sprite.color.a < 1 ? " alpha " + F(sprite.color.a) : ""));
		}
		// What scripts drew with GUI last frame: the developer console and its watch windows.
		if (GUI.drawnLabels.Count > 0)
		{
			s.AppendLine("gui:");
			foreach (string label in GUI.drawnLabels) s.AppendLine("  \"" + label.Replace("\n", "\\n") + "\"");
		}
		System.Console.Write(s.ToString());
	}

	static void PrintPlayer(StringBuilder s)
	{
		GameManager game = Singleton<GameManager>.instance;
		if (game == null || game.player == null) return;
		TileMapCharacterController player = game.player.controller;
		TileMapManager maps = Singleton<TileMapManager>.instance;
		string map = game.gameData.currentMapIndex < 0 ? "none" : maps.currentTileMapIndex + " \"" + (GameManager.containsLocationKey ? GameManager.locationName : "") + "\"";
		s.Append("map " + map);
		if (game.gameData.currentMapIndex >= 0 && player.gameObject.activeInHierarchy)
		{
			s.Append(", player at tile (" + player.x + ", " + player.y + ") facing " + player.direction + (player.isMoving ? ", moving" : ""));
		}
		else
		{
			s.Append(", player not on the map");
		}
		PlayerManager playerManager = Singleton<PlayerManager>.instance;
		if (playerManager != null && playerManager.playerState != null)
		{
			s.Append(", HP " + playerManager.playerState.health + "/" + playerManager.playerState.totalMaxHealth + ", level " + playerManager.playerState.level);
		}
		if (Singleton<ItemManager>.instance != null && Singleton<ItemManager>.instance.itemInventory != null)
		{
			s.Append(", gold " + Singleton<ItemManager>.instance.itemInventory.gold);
		}
		// The item held out on the map (ItemEquipment), which the map events' conditions may check.
		if (Singleton<ItemEquipment>.instance != null && Singleton<ItemEquipment>.instance.equipmentItem != null)
		{
			s.Append(", holding " + Singleton<ItemEquipment>.instance.equipmentItem.name);
		}
		s.AppendLine();
		// The bag and what is worn (kept in a save and restored by a load).
		if (game.gameData.currentMapIndex >= 0 && Singleton<ItemManager>.instance != null && Singleton<ItemManager>.instance.itemInventory != null && playerManager != null && playerManager.equipment != null && playerManager.equipment.equipments != null)
		{
			ItemManager items = Singleton<ItemManager>.instance;
			s.AppendLine("items: " + string.Join(", ", items.itemInventory.inventory.Where(i => i != null && i.item != null).Select(i => i.item.name + " " + i.count)));
			s.AppendLine("equipped: " + string.Join(", ", playerManager.equipment.equipments.Where(id => id != -1).Select(id => items.GetItem(id) != null ? items.GetItem(id).name : id.ToString())));
			s.AppendLine("skills: " + string.Join(", ", playerManager.equipment.skillList.Select(id => id == -1 ? "-" : items.GetItem(id).name)));
			// The player's totals with what is worn (PlayerManager.InitializeState adds the items' stats);
			// a hit's damage is the player's own and the weapon's.
			CharacterState state = playerManager.playerState;
			CharacterState weapon = playerManager.equipment.weapon == -1 ? null : playerManager.stateData.GetEquipmentData(items.GetItem(playerManager.equipment.weapon).name);
			int minWeapon = weapon == null ? 0 : weapon.totalMinDamage, maxWeapon = weapon == null ? 0 : weapon.totalMaxDamage;
			if (state != null) s.AppendLine("stats: damage " + (state.totalMinDamage + minWeapon) + "-" + (state.totalMaxDamage + maxWeapon) + ", block " + F(state.totalBlockChance) + ", dodge " + F(state.totalDodgeChance) + ", critical " + F(state.totalCriticalHitChance));
		}
		if (Singleton<BattleManager>.instance != null && !Singleton<BattleManager>.instance.isEnded) s.AppendLine("battle under way");
		if (Singleton<EventManager>.instance != null && Singleton<EventManager>.instance.eventInterpreter != null && EventManager.isRunEvent) s.AppendLine("event running");
	}

	static void PrintMenus(StringBuilder s)
	{
		UIManager ui = Singleton<UIManager>.instance;
		if (ui == null) return;
		// The menus UIManager knows and the other menus shown (windows, choices).
		List<UIBasicMenu> menus = Engine.objects.Where(g => g.activeInHierarchy).Select(g => g.GetComponent<UIBasicMenu>()).Where(m => m != null).ToList();
		s.AppendLine("open menus: " + string.Join(", ", ui.menus.Where(m => m.activeSelf).Select(m => m.name)));
		foreach (UIBasicMenu menu in menus)
		{
			List<string> entries = new List<string>();
			for (int i = 0; i < menu.items.Count; i++)
			{
				UIMenuItem item = menu.items[i];
				if (item == null || !item.gameObject.activeSelf) continue;
				tk2dTextMesh label = item.GetComponentInChildren<tk2dTextMesh>();
				string text = label != null && label.text != item.name ? item.name + " \"" + label.text + "\"" : item.name;
				// A toggle button on the entry (the variables view's switches) shows whether it is on.
				tk2dUIToggleButton toggle = item.GetComponentInChildren<tk2dUIToggleButton>();
				if (toggle != null) text += toggle.IsOn ? " (on)" : " (off)";
				entries.Add((i == menu.selectedItemIndex ? "> " : "") + text + (item.isEnabled ? "" : " (disabled)"));
			}
			s.AppendLine("  " + Path(menu.gameObject) + (menu.isEnabled ? "" : " (no input)") + ": " + string.Join(" | ", entries));
		}
	}

	static void PrintMusic(StringBuilder s)
	{
		UniMusic music = Singleton<UniMusic>.instance;
		if (music == null) return;
		foreach (AudioSource source in music.GetComponentsInChildren<AudioSource>())
		{
			if (source.clip != null) s.AppendLine("music " + source.name + ": " + source.clip.name + (source.isPlaying ? " playing at " + F(source.time) + " s" : " stopped") + ", volume " + F(source.volume));
		}
		foreach (DarkTonic.MasterAudio.MasterAudio.Playlist playlist in DarkTonic.MasterAudio.MasterAudio.musicPlaylists)
		{
			if (playlist.currentClip != "") s.AppendLine("playlist " + playlist.playlistName + ": " + playlist.currentClip);
		}
	}

	static string Path(GameObject g)
	{
		string path = g.name;
		for (Transform t = g.transform.parent; t != null; t = t.parent)
		{
			if (t.name == "Scene") break;
			path = t.name + "/" + path;
		}
		return path;
	}

	static string F(float v)
	{
		return v.ToString("0.##", CultureInfo.InvariantCulture);
	}
}
