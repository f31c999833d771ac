using UnityEngine;

/// <summary>
/// A character on the tile map: the player, an event object or a companion. It stands on tile
/// (x, y), y counted from the bottom row, and moves one tile at a time, taking the seconds that
/// GameData.characterSpeed gives for its speed. Map tiles whose tile info holds a nonzero intVal
/// block it, and so do the player and the events at the same priority as characters, unless
/// through is set. Moving into or onto an event, and an event touching the player, starts the
/// touch events; Use starts the event at the activate point (the tile in front, or the own tile).
/// </summary>
public class TileMapCharacterController : MonoBehaviour {
	public int x;
	public int y;
	public int width = 1;
	public int height = 1;
	public Direction direction = Direction.Down;
	public bool directionFix;
	public bool through;
	public int speed = 4;
	public float moveFrequency; //移動ルートの一歩ごとの待ち時間
	public Vector3 offset;
	public bool eventTouch; //プレイヤーに触れるとイベントを起動する
	public CharacterSprite sprite;
	public EventObject eventObject; //イベントでなければnull

	public float activatePoint; //決定ボタンを押し続けた量
	public bool useDirectionalMove;
	public bool activeDirectionalMove; //向きを変えずに移動する
	public Direction moveDirectional = Direction.None;

	private int activateType; //1 Use, 2 Action
	private Vector3 moveFrom;
	private float moveTime;
	private float moveTimer;

	public bool isMoving { get; private set; }

	//足元のタイル
	public int currentTile {
		get { return TileMapManager.instance.tileMap.GetTile(x, y, 0); }
	}

	public EventObject targetEventObject {
		get { return GetEventObject(); }
	}

	private bool isPlayer {
		get { return EventManager.instance.player.controller == this; }
	}

	void Update() {
		if(isMoving) {
			moveTimer += Time.deltaTime;
			if(moveTimer >= moveTime) {
				isMoving = false;
				sprite.SetMoving(false);
				CheckTouch(x, y);
			}
		}
		Vector3 position = GetWorldPosition(x, y);
		transform.position = isMoving ? Vector3.Lerp(moveFrom, position, moveTimer / moveTime) : position;
	}

	public void SetPosition(int x, int y) {
		SetTile(x, y);
		isMoving = false;
		sprite.SetMoving(false);
		transform.position = GetWorldPosition(x, y);
	}

	public void SetSpeed(int speed) {
		this.speed = speed;
	}

	public void SetFrequency(int frequency) {
		float[] frequencies = GameManager.instance.gameData.characterMoveFrequency;
		moveFrequency = frequencies[Mathf.Clamp(frequency, 0, frequencies.Length - 1)];
	}

	//向き
	public void Turn(Direction direction) {
		if(direction == Direction.None) return;
		this.direction = direction;
		sprite.Turn(direction);
	}

	public void TurnUp() { TurnFree(Direction.Up); }
	public void TurnDown() { TurnFree(Direction.Down); }
	public void TurnLeft() { TurnFree(Direction.Left); }
	public void TurnRight() { TurnFree(Direction.Right); }
	public void TurnLeft90() { TurnFree(GetLeft(direction)); }
	public void TurnRight90() { TurnFree(GetRight(direction)); }
	public void Turn180() { TurnFree(GetReverse(direction)); }

	//向き固定でなければ向く
	private void TurnFree(Direction direction) {
		if(!directionFix) Turn(direction);
	}

	public void LookTarget(TileMapCharacterController target) {
		int dx = target.x - x;
		int dy = target.y - y;
		if(dx == 0 && dy == 0) return;
		if(Mathf.Abs(dx) > Mathf.Abs(dy)) TurnFree(dx > 0 ? Direction.Right : Direction.Left);
		else TurnFree(dy > 0 ? Direction.Up : Direction.Down);
	}

	//移動
	public void MoveUp(bool keepDirection = false) { Move(Direction.Up, keepDirection); }
	public void MoveDown(bool keepDirection = false) { Move(Direction.Down, keepDirection); }
	public void MoveLeft(bool keepDirection = false) { Move(Direction.Left, keepDirection); }
	public void MoveRight(bool keepDirection = false) { Move(Direction.Right, keepDirection); }
	public void MoveForward() { Move(direction, true); }
	public void MoveBackward() { Move(GetReverse(direction), true); }
	public void StepLeft() { Move(GetLeft(direction), true); }
	public void StepRight() { Move(GetRight(direction), true); }

	/// <summary>
	/// Starts a one-tile move unless one is under way. The character faces the way it goes unless
	/// keepDirection, direction fix or an engaged directional move holds its facing. A blocked move
	/// only turns, and touches what blocks it.
	/// </summary>
	public void Move(Direction direction, bool keepDirection) {
		if(isMoving || direction == Direction.None) return;
		if(!keepDirection && !(useDirectionalMove && activeDirectionalMove)) TurnFree(direction);

		int nx = x + GetDX(direction);
		int ny = y + GetDY(direction);
		if(!CanMove(nx, ny)) {
			CheckTouch(nx, ny);
			return;
		}

		float[] speeds = GameManager.instance.gameData.characterSpeed;
		moveTime = speeds[Mathf.Clamp(speed, 0, speeds.Length - 1)];
		moveTimer = 0;
		moveFrom = transform.position;
		SetTile(nx, ny);
		isMoving = true;
		sprite.SetMoving(true);
	}

	//指定座標に重なっているか (左上が(x, y)の幅width 高さheight)
	public bool IsTouch(int x, int y) {
		return x >= this.x && x < this.x + Mathf.Max(width, 1) && y <= this.y && y > this.y - Mathf.Max(height, 1);
	}

	//決定ボタン
	public void ResetActivatePoint(int type) {
		activatePoint = 0;
		activateType = type;
	}

	public void AddActivatePoint(float value) {
		activatePoint += value;
	}

	/// <summary>
	/// Custom handlers (such as the spider web) see the target first with the type of the last
	/// reset (1 Use, 2 Action); then an action-button page runs.
	/// </summary>
	public void Use() {
		if(isMoving) return;
		EventObject target = GetEventObject();
		if(target == null) return;
		EventManager.instance.CustomEvent(this, target, activateType);
		if(SearchEventObject()) GetEventObject().CallEvent(this);
	}

	//起動する位置にあるイベント: 正面、なければ足元
	public EventObject GetEventObject() {
		EventObjectList list = EventManager.instance.currentEventObjectList;
		EventObject front = list.GetEventObject(x + GetDX(direction), y + GetDY(direction));
		if(front != null) return front;
		return list.GetEventObject(x, y);
	}

	//決定ボタンで起動するイベントがあるか
	public bool SearchEventObject() {
		EventObject eventObject = GetEventObject();
		return eventObject != null && eventObject.currentPageData.trigger == EventPageData.EventTrigger.ActionButton;
	}

	private void SetTile(int x, int y) {
		this.x = x;
		this.y = y;
		if(eventObject != null) {
			eventObject.x = x;
			eventObject.y = y;
		}
	}

	private Vector3 GetWorldPosition(int x, int y) {
		return TileMapManager.instance.tileMap.GetTilePosition(x, y) + offset;
	}

	private bool CanMove(int x, int y) {
		tk2dTileMap tileMap = TileMapManager.instance.tileMap;
		if(x < 0 || y < 0 || x >= tileMap.width || y >= tileMap.height) return false;
		if(through) return true;
		return IsPassable(tileMap, x, y) && !IsCollided(x, y);
	}

	/// <summary>
	/// A tile on topPriorityLayer, when one is set, decides alone; otherwise any blocking tile on
	/// any layer blocks.
	/// </summary>
	private static bool IsPassable(tk2dTileMap tileMap, int x, int y) {
		int top = TileMapManager.instance.topPriorityLayer;
		if(top >= 0 && tileMap.GetTile(x, y, top) >= 0) return IsPassableTile(tileMap, tileMap.GetTile(x, y, top));
		for(int layer = 0; layer < tileMap.data.Layers.Length; layer++) {
			if(!IsPassableTile(tileMap, tileMap.GetTile(x, y, layer))) return false;
		}
		return true;
	}

	private static bool IsPassableTile(tk2dTileMap tileMap, int tileID) {
		tk2dRuntime.TileMap.TileInfo[] infos = tileMap.data.tileInfo;
		if(tileID < 0 || tileID >= infos.Length || infos[tileID] == null) return true;
		return infos[tileID].intVal == 0;
	}

	//他のキャラクターとぶつかるか
	private bool IsCollided(int x, int y) {
		TileMapCharacterController player = EventManager.instance.player.controller;
		if(player != this && !player.through && player.gameObject.activeSelf && player.IsTouch(x, y)) return true;
		foreach(EventObject e in EventManager.instance.currentEventObjectList.eventObjects) {
			if(e.controller == this || e.isEraseEvent || e.currentPageData == null) continue;
			if(e.currentPageData.priority_type != EventPageData.EventPriorityType.SameAsNormalCharacter) continue;
			if(!e.controller.through && e.controller.IsTouch(x, y)) return true;
		}
		return false;
	}

	/// <summary>
	/// The player starts a touch event that it bumps into or steps onto; an event with event touch
	/// starts itself when it bumps into or steps onto the player.
	/// </summary>
	private void CheckTouch(int x, int y) {
		if(!EventManager.instance.isEnableEvents || EventManager.isRunEvent) return;
		if(isPlayer) {
			EventObject target = EventManager.instance.currentEventObjectList.GetEventObject(x, y);
			if(target == null) return;
			EventPageData.EventTrigger trigger = target.currentPageData.trigger;
			if(trigger == EventPageData.EventTrigger.PlayerTouch || trigger == EventPageData.EventTrigger.EventTouch) target.CallEvent(this);
		}
		else if(eventObject != null && eventTouch && EventManager.instance.player.controller.IsTouch(x, y)) {
			eventObject.CallEvent(this);
		}
	}

	private static int GetDX(Direction direction) {
		if(direction == Direction.Left) return -1;
		if(direction == Direction.Right) return 1;
		return 0;
	}

	private static int GetDY(Direction direction) {
		if(direction == Direction.Up) return 1;
		if(direction == Direction.Down) return -1;
		return 0;
	}

	private static Direction GetLeft(Direction direction) {
		switch(direction) {
		case Direction.Up: return Direction.Left;
		case Direction.Left: return Direction.Down;
		case Direction.Down: return Direction.Right;
		case Direction.Right: return Direction.Up;
		}
		return direction;
	}

	private static Direction GetRight(Direction direction) {
		return GetReverse(GetLeft(direction));
	}

	private static Direction GetReverse(Direction direction) {
		switch(direction) {
		case Direction.Up: return Direction.Down;
		case Direction.Down: return Direction.Up;
		case Direction.Left: return Direction.Right;
		case Direction.Right: return Direction.Left;
		}
		return direction;
	}
}
