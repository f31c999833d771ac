/*
 * Spawns and expires groups of Wanderer objects around the player on field maps. Update runs only
 * when no title menu, event, menu or map change is active and the player controller is on. While
 * the player moves, two timers count down; once both finish, a roll against encounter either
 * spawns a group or restarts the retry timer. Each group despawns its members when its own
 * lifetime timer ends, and the manager drops destroyed groups the same frame. A separate dog timer
 * repeats a bark sound after a Wanderer reports a fright.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Linq;
using System;

public class WandererManager : Singleton<WandererManager> {
	[SerializeField]
	TileMapCharacterController player;

	[SerializeField]
	float minDelay;
	[SerializeField]
	float maxDelay;
	[SerializeField]
	Timer delay;

	[SerializeField]
	float minEncounterDelay;
	[SerializeField]
	float maxEncounterDelay;
	[SerializeField]
	Timer encounterDelay;

	[SerializeField]
	float time;

	[SerializeField]
	int min;
	[SerializeField]
	int max;

	[SerializeField]
	float minPosition;
	[SerializeField]
	float maxPosition;

	[SerializeField]
	List<Wanderers> wanderers;

	[System.Serializable]
	public class Wanderers {
		[SerializeField]
		List<Wanderer> wanderers;

		[SerializeField]
		Timer timer = new Timer();

		public bool destroy;

		public Wanderers() {
			wanderers = new List<Wanderer>();
		}

		public void Update() {

			timer.UpdateTimer();

			if (timer.isFinished) {
				Destroy();
				return;
			}
		}

		public void Add(Wanderer wanderer) {
			wanderers.Add(wanderer);
		}

		public void Destroy() {
			if (destroy) {
				return;
			}
			
			wanderers.ForEach(
				(f) => {
					f.spawnObject.Despawn();
				}
			);

			destroy = true;
		}

		public void Start(float time) {
			timer.time = time;
			timer.StartTimer();
		}
	}

	[SerializeField]
	TypeData typeData;

	[System.Serializable]
	public class TypeData {
		[SerializeField]
		List<Data> data;

		[System.Serializable]
		public class Data {
			public string name;

			public Wanderer.Type type;

			public float weight;

			[SerializeField]
			List<string> animation;

			public tk2dSpriteAnimation GetSpriteAnimation() {
				return Singleton<SpriteManager>.instance.GetSpriteAnimationByName(animation[UnityEngine.Random.Range(0, animation.Count)]);
			}
		}

		/// <summary>
		/// Weights are passed in list order, so the index returned by CustomUtility.Choose maps
		/// straight back into data.
		/// </summary>
		public Data GetData() {
			int index = CustomUtility.Choose(
						data.Select(d => d.weight).ToArray()
					);

			return data[index];
		}
	}

	Wanderer.Type currentWandererType;

	TypeData.Data setData;

	[SerializeField]
	string wandererSpawnSound;

	[SerializeField]
	float _dogFearRate = 1.0f;
	public static float dogFearRate {
		get {
			return Singleton<WandererManager>.instance._dogFearRate;
		}
	}

	[SerializeField]
	string dogSound;

	[SerializeField]
	Timer dogTimer;

	[SerializeField]
	bool isFear;

	void _Fear() {
		Singleton<GameManager>.instance.PlaySound(dogSound);
		dogTimer.StartTimer();
		isFear = true;

		dogCount = 0;
	}

	public static void Fear() {
		Singleton<WandererManager>.instance._Fear();
	}

	[SerializeField]
	int dogCount;

	/// <summary>
	/// After _Fear, replays the sound each time dogTimer finishes. On the third repeat dogCount
	/// reaches 3 and the sequence stops.
	/// </summary>
	void Dog() {
		if (!isFear) {
			return;
		}

		dogTimer.UpdateTimer();

		if (dogTimer.isFinished) {
			dogTimer.StartTimer();
			Singleton<GameManager>.instance.PlaySound(dogSound);
			dogCount++;
		}

		if (dogCount > 2) {
			isFear = false;
			return;
		}
	}

	void HandleOnChangeMap(TiledData tileData) {
		Clear();
	}

	void Awake() {
		wanderers = new List<Wanderers>();

		Singleton<GameManager>.instance.OnChangeMap += HandleOnChangeMap;
	}

	void Start() {

	}

	/// <summary>
	/// Each enable starts a fresh spawn delay.
	/// </summary>
	void OnEnable() {
		StartDelay();
	}

	[SerializeField]
	int randomMinLevel;

	[SerializeField]
	int randomMaxLevel;

	[SerializeField]
	int maxLevel;

	[SerializeField]
	float encounter;

	void Update() {
		if (Singleton<UIManager>.instance.GetUIMenu("UITitleMenu").gameObject.activeSelf) {
			Clear();
			return;
		}

		if (EventManager.isRunEvent) {
			return;
		}

		if (Singleton<UIManager>.instance.isAnyActiveMenu) {
			return;
		}

		if (Singleton<GameManager>.instance.isChangingMap) {
			return;
		}

		if (!PlayerManager.playerController.isActivated) {
			return;
		}

		if (TileMapManager.isFieldMap) {
			if (player.currentTile != 4) {

				if (player.isMoving) {

					delay.UpdateTimer();

					encounterDelay.UpdateTimer();

					// Both timers must finish. With encounter 0.3, about 30% of checks spawn a
					// group and restart delay; the rest restart only encounterDelay.
					if (delay.isFinished && encounterDelay.isFinished) {

						float r = UnityEngine.Random.value;

						if (r <= encounter) {							
							StartDelay();
							AddWanderers();
						} 

						else {
							StartEncounterDelay();
						}
					}

				}
			}
		}

		Dog();

		wanderers.ForEach(
			(w) => {
				w.Update();
			}
		);

		// Groups destroyed by their timer this frame are removed here, after every group has
		// updated.
		wanderers.RemoveAll(r => {
			var b = true;
			return r.destroy == b;
		});
	}

	void StartDelay() {
		delay.time = UnityEngine.Random.Range(minDelay, maxDelay);

		delay.StartTimer();
	}

	void StartEncounterDelay() {
		encounterDelay.time = UnityEngine.Random.Range(minEncounterDelay, maxEncounterDelay);

		encounterDelay.StartTimer();
	}

	public static void Clear() {
		Singleton<WandererManager>.instance._Clear();
	}

	/// <summary>
	/// Each group despawns its members before the list is emptied.
	/// </summary>
	void _Clear() {
		wanderers.ForEach(
			(w) => {
				w.Destroy();
			}
		);

		wanderers.Clear();
	}

	public static void AddWanderers() {
		Singleton<WandererManager>.instance._AddWanderers();
	}

	void _AddWanderers() {
		Singleton<GameManager>.instance.PlaySound(wandererSpawnSound);

		Wanderers w = new Wanderers();

		wanderers.Add(w);

		// max + 1 makes max reachable, since the int overload of Random.Range excludes its upper
		// bound; the bound is drawn again on each loop test.
		for (int n = 0; n < UnityEngine.Random.Range(min, max + 1); n++) {
			// SetWander, passed to Spawn as the setup callback, reads setData, so the type must be
			// chosen before spawning.
			setData = typeData.GetData();

			SpawnObject obj = Singleton<SpawnManager>.instance.Spawn(
				"Wanderer", 
				SetWander
			);

			Wanderer wanderer = obj.gameObject.GetComponent<Wanderer>();

			wanderer.direction = (Direction) UnityEngine.Random.Range(0, 4);
			wanderer.isFear = false;

			wanderer.wanderers = w;

			w.Add(wanderer);
		}

		w.Start(time);
	}

	void SetWander(GameObject gameObject) {
		Wanderer wanderer = gameObject.GetComponent<Wanderer>();

		Vector3 playerPosition = player.transform.position;

		float x = 0.0f;
		float y = 0.0f;

		// Each axis gets an offset between minPosition and maxPosition with a random sign.
		if (UnityEngine.Random.value >= 0.5f) {
			x = UnityEngine.Random.Range(minPosition, maxPosition);
		} else {
			x = UnityEngine.Random.Range(-minPosition, -maxPosition);
		}

		if (UnityEngine.Random.value >= 0.5f) {
			y = UnityEngine.Random.Range(minPosition, maxPosition);
		} else {
			y = UnityEngine.Random.Range(-minPosition, -maxPosition);
		}

		playerPosition = playerPosition + new Vector3(x, y, 0.0f);

		wanderer.transform.position = playerPosition;

		wanderer.type = setData.type;

		int l = Singleton<PlayerManager>.instance.battlePlayer.state.level;

		int wandererLevel = 0;

		// Level example: player level 10, clearExtraLevel 3, randomMinLevel -2 and randomMaxLevel
		// 3 give 7 plus -2 to 2, so 5 to 9. The result is then clamped to between 1 and maxLevel.
		if (BattleManager.clearExtraCount > 0) {
			wandererLevel = l - BattleManager.clearExtraLevel;

			if (wandererLevel < 0) {
				wandererLevel = 1;
			}

		} 

		else {
			wandererLevel = l;
		}

		wandererLevel = wandererLevel + UnityEngine.Random.Range(randomMinLevel, randomMaxLevel); 

		if (wandererLevel <= 0) {
			wandererLevel = 1;
		}

		if (wandererLevel >= maxLevel) {
			wandererLevel = maxLevel;
		}

		wanderer.level = wandererLevel;

		wanderer.spriteAnimator.Library = setData.GetSpriteAnimation();

		wanderer.spriteAnimator.Play("Down");
	}
}
