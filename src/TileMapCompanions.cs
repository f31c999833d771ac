using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Shows the companions held in the inventory (items tagged "companion", in inventory order) as
/// characters walking behind the player: each time the player steps onto a new tile, each
/// companion steps onto the tile the one before it has just left. The characters in companions are
/// used in order, one per companion; the animation library of each is named after its item.
/// Disabled (on the way back to the title) they are hidden until the player is put on a map again.
/// </summary>
public class TileMapCompanions : MonoBehaviour {
	public List<TileMapCharacterController> companions;

	[SerializeField] private bool _isEnabled = true;

	private int playerX;
	private int playerY;
	private bool isPlayerShown;

	public bool isEnabled {
		get { return _isEnabled; }
		set {
			_isEnabled = value;
			SetCompanion();
		}
	}

	private TileMapCharacterController player {
		get { return Singleton<GameManager>.instance.player.controller; }
	}

	//仲間を並べ直す: 全員プレイヤーの位置に置く
	public void SetCompanion() {
		Item[] items = Singleton<ItemManager>.instance.itemInventory.GetItems("companion");
		for(int i = 0; i < companions.Count; i++) {
			TileMapCharacterController companion = companions[i];
			bool isShown = _isEnabled && i < items.Length && player.gameObject.activeSelf;
			companion.gameObject.SetActive(isShown);
			if(!isShown) continue;
			companion.through = true;
			companion.sprite.SetAnimationLibrary(items[i].name);
			companion.SetPosition(player.x, player.y);
			companion.Turn(player.direction);
		}
		playerX = player.x;
		playerY = player.y;
	}

	void Update() {
		// A new game or a load puts the player back on a map: the companions come with it.
		if(player.gameObject.activeSelf && !isPlayerShown) isEnabled = true;
		isPlayerShown = player.gameObject.activeSelf;
		// The companions are hidden and shown with the player (transparency).
		foreach(TileMapCharacterController companion in companions) {
			if(companion.sprite.isVisible != player.sprite.isVisible) companion.sprite.isVisible = player.sprite.isVisible;
		}
		if(player.x == playerX && player.y == playerY) return;

		// A jump of more than one tile (a transfer, a load) gathers everyone at the player again.
		if(Mathf.Abs(player.x - playerX) + Mathf.Abs(player.y - playerY) != 1) {
			SetCompanion();
			return;
		}

		int toX = playerX;
		int toY = playerY;
		foreach(TileMapCharacterController companion in companions) {
			if(!companion.gameObject.activeSelf) continue;
			int fromX = companion.x;
			int fromY = companion.y;
			// A step still under way is finished at once so that the next one can start.
			if(companion.isMoving) companion.SetPosition(fromX, fromY);
			companion.speed = player.speed;
			companion.Move(GetDirection(toX - fromX, toY - fromY), false);
			toX = fromX;
			toY = fromY;
		}
		playerX = player.x;
		playerY = player.y;
	}

	private static Direction GetDirection(int dx, int dy) {
		if(dx > 0) return Direction.Right;
		if(dx < 0) return Direction.Left;
		if(dy > 0) return Direction.Up;
		if(dy < 0) return Direction.Down;
		return Direction.None;
	}
}
