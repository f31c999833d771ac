/*
 * Drives one field wanderer. Dynamic types (Monster, Fairy) walk in a straight line in their
 * current direction and pick a new random direction each time changeDirectionTimer finishes;
 * Treasure never moves. Movement and contact handling pause while the player controller is
 * inactive or an event runs. Touching a Monster starts a battle with a troop drawn from the tile
 * map's encounter lists. Touching a Fairy heals the player and despawns it. Carrying the "dog"
 * item can instead frighten a Monster.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using System.Linq;

public class Wanderer : MonoBehaviour {
	public tk2dSprite sprite;

	public tk2dSpriteAnimator spriteAnimator;

	public int wander;

	public int troopID;
	/// <summary>
	/// Troop ID used whenever no encounter list yields one.
	/// </summary>
	public int defaultTroopID { 
		get {
			return 101;
		}
	}

	public int level;

	public float speed = 1.0f;

	public Direction direction;

	public Timer changeDirectionTimer;
	public Timer timer;

	public SpawnObject spawnObject;

	public enum Type {
		Unknown,
		Monster,
		Fairy,
		Treasure,
	}

	public bool isDynamicType {
		get {
			return type == Type.Monster || type == Type.Fairy;
		}
	}

	public bool isStaticType {
		get {
			return type == Type.Treasure;
		}
	}

	public Type type;

	public WandererManager.Wanderers wanderers;

	void Move() {
		if (!isDynamicType) {
			return;
		}

		if (!PlayerManager.playerController.isActivated) {
			return;
		}

		if (EventManager.isRunEvent) {
			return;
		}

		changeDirectionTimer.UpdateTimer();

		Vector3 currentPosition = transform.position;

		Vector3 moveVec = Vector3.zero;

		float s = speed;

		// A frightened wanderer moves at double speed, and because ChangeDirection returns early
		// it keeps its heading.
		if (isFear) {
			s = speed * 2.0f;
		}

		switch (direction) {
		case Direction.Left: {
				moveVec.x = moveVec.x - s * Time.deltaTime;
			}
			break;

		case Direction.Right: {
				moveVec.x = moveVec.x + s * Time.deltaTime;
			}
			break;

		case Direction.Up: {
				moveVec.y = moveVec.y + s * Time.deltaTime;
			}
			break;

		case Direction.Down:{
				moveVec.y = moveVec.y - s * Time.deltaTime;
			}
			break;
		}

		transform.position = currentPosition + moveVec;
	}

	public bool isFear = false;

	/// <summary>
	/// Maps a random 0–3 onto Direction and plays the matching walk animation.
	/// </summary>
	void ChangeDirection() {
		if (isFear) {
			return;
		}

		int d = UnityEngine.Random.Range(0, 4);

		direction = (Direction) d;

		#region Animation
		switch (direction) {
		case Direction.Left: {
				spriteAnimator.Play("Left");
			}
			break;

		case Direction.Right: {
				spriteAnimator.Play("Right");
			}
			break;

		case Direction.Up: {
				spriteAnimator.Play("Up");
			}
			break;

		case Direction.Down:{
				spriteAnimator.Play("Down");
			}
			break;
		}
		#endregion
	}


	/// <summary>
	/// Subscribed in Awake, this restarts the timer after each finish, so direction changes repeat
	/// for the wanderer's whole lifetime.
	/// </summary>
	void HandleOnFinish() {
		ChangeDirection();
		changeDirectionTimer.StartTimer();
	}

	void Awake() {
		changeDirectionTimer.OnFinish += HandleOnFinish;
	}

	void Start() {
		changeDirectionTimer.StartTimer();
		
		Singleton<BattleManager>.instance.OnEndBattle += HandleOnEndBattle;
	}
		
	void Update() {
		Move();
	}

	void OnTriggerEnter2D(Collider2D other) {

		if (!PlayerManager.playerController.isActivated) {
			return;
		}

		if (EventManager.isRunEvent) {
			return;
		}

		if (other.tag == "Wander") {
			return;
		}

		if (isFear) {
			return;
		}

		// With the dog item, each Monster contact rolls Random.value against dogFearRate. At the
		// default 1.0 the roll always succeeds, so no battle starts and the manager's bark
		// sequence begins instead.
		if (Singleton<ItemManager>.instance.itemInventory.Contains("dog")) {
			if (this.type == Type.Monster) {
				if (UnityEngine.Random.value <= WandererManager.dogFearRate) {
					isFear = true;

					WandererManager.Fear();
					return;
				}
			}
		}

		switch (type) {
		case Type.Unknown: {

			} break;

		case Type.Monster: {
				Battle();
			} break;

		case Type.Fairy:  {
				Singleton<PlayerManager>.instance.InitializeState();

				PlayerManager.playerController.ViewPlayerState();

				PlayerManager.Healing(0.5f, BattleManager.HealingType.Item);

				DarkTonic.MasterAudio.MasterAudio.PlaySound("AA2SE_Heal");

				spawnObject.Despawn();
		} break;

		case Type.Treasure: {

		} break;

		}
	}

	/// <summary>
	/// Chooses a troop. No encounter lists keeps 101. One list takes a random entry, or 101 if that
	/// list is empty. Several lists pick one list at random, then a random entry from it. Ordering
	/// by fresh Guids and taking the first element yields a random element.
	/// </summary>
	void Battle() {
		int t = defaultTroopID;

		List<TiledMapProperties> tiledMapPropertiesList = TileMapManager.GetEncounterList(Singleton<PlayerManager>.instance.playerState.level);

		if (tiledMapPropertiesList.Count == 0) {

		} 

		else if (tiledMapPropertiesList.Count == 1)
		{
			t = tiledMapPropertiesList[0].encounter_list.OrderBy(i => Guid.NewGuid()).DefaultIfEmpty(defaultTroopID).First();
		} 

		else {
			TiledMapProperties tiledMapProperties = tiledMapPropertiesList.OrderBy(i => Guid.NewGuid()).First();

			if (tiledMapProperties == null)
			{
				t = defaultTroopID;
			} 

			else if (tiledMapProperties.encounter_list.Length == 0) {
				t = defaultTroopID;
			} 

			else  if (tiledMapProperties.encounter_list.Length == 1)
			{
				t = tiledMapProperties.encounter_list[0];
			} 

			else {
				t = tiledMapProperties.encounter_list.OrderBy (i => Guid.NewGuid ()).First ();
			}
		}

		// Levels of zero or below are raised to 1 before the battle starts.
		if (level <= 0) {
			level = 1;
		}

		Singleton<BattleManager>.instance.StartBattle (t, level);

		onBattle = true;
	}

	bool onBattle = false;

	void HandleOnEndBattle(BattleManager.BattleInfo battleInfo) {
		switch (battleInfo.battleResult) {
		case BattleManager.BattleResult.Win: {
					
			} break;

		case BattleManager.BattleResult.Run: {
			} break;

		case BattleManager.BattleResult.Lost: {
			} break;
		}
	}
}
