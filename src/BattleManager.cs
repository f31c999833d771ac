/*
 * Runs each battle in the scene as a singleton: it starts and ends battles behind screen fades,
 * spawns enemies for waves, turns every hit into damage, and handles healing, state effects and
 * drops. A battle flows StartBattle, then _StartBattleFadeOut, then StartFirstWave half a second
 * later, which sets isBattleEnabled. Update then drives the one-second tick, damage popups and
 * battleWave. Win, Lost or Run fixes battleResult and leads to EndBattle, EndBattleFadeOut and
 * finally EndFade, which raises OnEndBattle. Hits enter through the Apply*Damage methods; private
 * ApplyDamage loops per hit, calling Damage to calculate and AppalyDamage to apply, show, heal and
 * reflect.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DarkTonic.MasterAudio;
using UnityEngine;

/// <summary>
/// Many static members read fields through instance, so they work only while a BattleManager exists
/// in the scene.
/// </summary>
public class BattleManager : Singleton<BattleManager>
{
    /// <summary>
    /// The explicit numbers fix each value's integer. Damage gives a weapon-type bonus only for
    /// Sword, Axe, Spear, Piercing and Fist; Other, Skill, Trample and Headbutt add nothing there.
    /// </summary>
    public enum AttackType
    {
        Other = 0,
        Sword = 1,
        Axe = 2,
        Piercing = 3,
        Spear = 4,
        Fist = 5,
        Skill = 6,
        Trample = 7,
        Headbutt = 8
    }

    /// <summary>
    /// Win, Lost and Run each return early unless the result is still None, so the first result set
    /// in a battle is the one that stands.
    /// </summary>
    public enum BattleResult
    {
        None,
        Win,
        Lost,
        Run
    }

    /// <summary>
    /// Selects the damage-type bonus and resistance in Damage. Only Melee, Projectile, Explosion
    /// and DamageOverTime have cases there; Melee alone also enables melee effects, backstab, block
    /// push and hitback.
    /// </summary>
    public enum DamageType
    {
        Melee,
        Projectile,
        Explosion,
        DamageOverTime,
        Reflection,
        Trample,
        Headbutt,
        Other
    }

    /// <summary>
    /// Selects the element bonus and matching resistance in Damage; the attack's element comes from
    /// attackState when present, else from the attacker.
    /// </summary>
    public enum Element
    {
        Physical,
        Magic,
        Poison,
        Fire,
        Ice,
        Lightning
    }

    /// <summary>
    /// Decides in Heal where the base amount comes from. Hit, Kill, Regeneration, LevelUp, Revive
    /// and HealthGlobe replace the passed value; Item, Artifact and Other keep it; LifeSteal adds
    /// to it.
    /// </summary>
    public enum HealingType
    {
        Other,
        Item,
        Artifact,
        Hit,
        Kill,
        LifeSteal,
        Regeneration,
        HealthGlobe,
        LevelUp,
        Revive
    }

    /// <summary>
    /// SetBattleField compares name by exact string and activates only the matching gameObject.
    /// </summary>
    [Serializable]
    public class BattleField
    {
        public string name;
        public GameObject gameObject;
    }

    /// <summary>
    /// One instance is built per ApplyDamage call and changed on every hit of that call, then
    /// passed to the attacker's Attack, the target's ApplyDamage and the effect factory.
    /// </summary>
    public class AttackInfo
    {
        public CharacterBehavior source;
        public CharacterBehavior target;
        public DamageType damageType;
        public Element element;
        public AttackType attackType;
        /// <summary>
        /// hitCount is the planned number of hits. hitCounter rises by one before each hit, so it
        /// is 1-based; the damage-over-time path sets both to the stack size.
        /// </summary>
        public int hitCount;
        public int hitCounter;
        public bool isCritical;
        public bool isFinishEnemy;
        public bool isBlock;
        /// <summary>
        /// Also set true on the instant-slay path, but the final branch of Damage sets it back to
        /// false on every hit that is not dodged.
        /// </summary>
        public bool IsDodge;
        public bool isKnockback;
        public bool isPulling;
        public bool isInstantlySlay;
        public bool isBackstab;
        /// <summary>
        /// When true and the hit does not finish the target, AppalyDamage plays finishSound instead
        /// of the critical or normal hit sound.
        /// </summary>
        public bool finisher;
        public Vector3 attackPoint;
        public Vector3 damagePoint;
        public int damage;
        public Projectile projectile;
        /// <summary>
        /// The extra stats of the weapon, projectile, trample, headbutt or skill; null means only
        /// the attacker's own stats count. If its minDamage and maxDamage are both zero,
        /// AppalyDamage does nothing at all.
        /// </summary>
        public CharacterState attackState;
    }

    /// <summary>
    /// A per-enemy-name spawn override. SetSpawnPoint finds it by name and spawns one enemy right
    /// away at position, unless randomType replaces that position.
    /// </summary>
    [Serializable]
    public class SpawnData
    {
        /// <summary>
        /// Tells SetSpawnPoint which random edge to use. The combined values pick one of their
        /// parts at random, and UpBottom and UpSideBottom also change the spawn behaviour name to
        /// match.
        /// </summary>
        public enum RandomType
        {
            None,
            Up,
            Side,
            Bottom,
            UpSide,
            BottomSide,
            UpBottom,
            UpSideBottom
        }

        public string name;
        public bool absolute;
        public string layer;
        public Vector3 position;
        public Direction direction = Direction.Left;
        public float anagle = 0.0f;
        public bool ignoreCeiling;
        public bool ignoreWall;
        public bool ignoreAll;

        public RandomType randomType;

        public bool defaultSpawnBehaviour = true;
        public bool startSpawnBehaviour;
        public bool aplhaFade;
    }

    public class BattleInfo
    {
        public BattleResult battleResult;
        public int battleID;
    }

    /// <summary>
    /// Merges repeated hits from one source on one target into one popup whose number grows while
    /// hits keep landing inside the timer window.
    /// </summary>
    [Serializable]
    public class TotalHits
    {
        public Timer timer;
        public int hits;
        public int damage;
        public BattleText text;
        public CharacterBehavior source;
        public CharacterBehavior target;

        /// <summary>
        /// The timer starts at once, so the window is counted from the first hit.
        /// </summary>
        public TotalHits(BattleText text, CharacterBehavior source, CharacterBehavior target, float time, int damage)
        {
            this.text = text;
            timer = new Timer();
            timer.time = time;
            timer.StartTimer();
            this.source = source;
            this.target = target;
            this.damage = damage;
            isFinished = false;
        }

        public bool isFinished { get; private set; }

        /// <summary>
        /// Each new hit restarts the window, moves the popup and shows the running sum; 12 followed
        /// by Reset(8, ...) displays "20".
        /// </summary>
        public void Reset(int damage, Vector3 position)
        {
            timer.StartTimer();
            text.ResetTimer(position);
            this.damage += damage;
            text.textMesh.text = string.Empty + this.damage;
        }

        /// <summary>
        /// When the window runs out, the popup is released and the entry marked finished, so
        /// BattleManager.Update drops it from totalHitsList.
        /// </summary>
        public void Update()
        {
            if(isFinished) return;

            timer.UpdateTimer();
            if(timer.isFinished)
            {
                if(text != null)
                {
                    damage = 0;
                    text = null;
                    isFinished = true;
                }
            }
        }
    }

    /// <summary>
    /// True between battles. Start and EndBattle set it and StartBattle clears it, so EndBattle
    /// runs at most once per battle.
    /// </summary>
    public bool isEnded;

    public event Action<BattleInfo> OnEndBattle;

    public SkillManager skillManager;

	[SerializeField]
	private BattleEffectManager _battleEffectManager;
	[SerializeField]
	private BattleEffectFactory _battleEffectFactory;
	public static BattleEffectManager battleEffectManager{get{return instance._battleEffectManager;}}
	public static BattleEffectFactory battleEffectFactory{get{return instance._battleEffectFactory;}}
    public List<BattleField> battleFields;
    public string defaultBattleFiedName;
    public string battleFieldName;
    public GameObject UI;

    public MovementsData movementsData;

    public BattleEnemyFactory factory;

    /// <summary>
    /// Drives OneSecond for every character. TimerUpdate restarts it each time it runs out, so the
    /// period is whatever this Timer is set to.
    /// </summary>
    public Timer tick;

    public BattleWave battleWave;

    public Vector3 cameraPosition;
    public GameObject battleCamera;
    public Transform battleCameraPoint;

    public GameObject battle;

    public CharacterBehavior player;
    public Vector3 playerPosition;
    public List<CharacterBehavior> enemys;
    public Transform enemysParent;

    public SimpleSpawn particle;

    public bool isBattleEnabled;

    public string startSound;
    public string endSound;
    
    public string playerDeadSound;
    public ProjectileShooter playerDeadEffect;
    public string enemyDeadSound;
    public ProjectileShooter enemyDeadEffect;

    public string damageSound;
    public string criticalDamageSound;
    public string finishSound;
    public string blockSound;
    public string dodgeSound;
    public string runSound;

    public string coinGetSound;
    public string globeGetSound;

    public string itemBagGetSound;

    public string warpStartSound;
    public string warpEndSound;

    public BattleResult battleResult;
    public BattleInfo battleInfo;

    /// <summary>
    /// Filled from the battle data's eventType list in StartBattle.
    /// </summary>
    public List<string> battleEvents;

    /// <summary>
    /// Becomes true only in EndFade, after the closing fade, and false again in StartBattle.
    /// </summary>
    public bool isFinishedBattle { get; private set; }

    public ItemMagnet battleEndItemMagnet;

    public string battleMusic;
    
    /// <summary>
    /// Go by use in DropCoin: coinDropForceMin's x and y bound the random horizontal force, and
    /// coinDropForceMax's x and y bound the vertical force.
    /// </summary>
    public Vector2 coinDropForceMin = new Vector2(-90, 90);
    public Vector2 coinDropForceMax = new Vector2(100, 240);

	[SerializeField]
	private int spiderwebID = 999;

	[SerializeField]
	private BattleData _battleData;
	public static BattleData battleData{get{return instance._battleData;}}

	public List<SpawnData> spawnData;

	/// <summary>
	/// Loaded in Start. Its damageBonus and damageResist are multiplied by the level gap, capped at
	/// 10, in Damage.
	/// </summary>
	public CharacterState levelDifference;

	/// <summary>
	/// Damage for a melee attacker that is moving uses (meleeKnockback, 0) in place of its own
	/// knockback. hitkKnockback pushes the attacker back after a melee hit that does not kill, and
	/// blockKnockback pushes it back when the hit is blocked.
	/// </summary>
	public float meleeKnockback = 3f;
	public float hitkKnockback = 2f;
	public float blockKnockback = 2f;

	/// <summary>
	/// Each held item adds 1 to monsterExtraLevel and 50 to clearExtraLevel. RandomChampion adds
	/// clearExtraLevel to the level, so with one poster a level 1 pack gives 51 and passes its
	/// minimum of 5.
	/// </summary>
	public static int monsterExtraLevel{get{return monsterExtraCount * 1;}}
	public static int monsterExtraCount{get{return Singleton<ItemManager>.instance.itemInventory.Count((int)ItemID.heavy_metal_music_record);}}
	public static int clearExtraCount{get{return Singleton<ItemManager>.instance.itemInventory.Count((int)ItemID.advertising_poster);}}
	public static int clearExtraLevel{get{return clearExtraCount * 50;}}

	[SerializeField]
	private float _healthGlobeValue = 0.05f;
	public static float healthGlobeValue{get{return instance._healthGlobeValue;}}
	[SerializeField]
	private Vector3 _maxKnockbackPower;
	public static Vector3 maxKnockbackPower{get{return instance._maxKnockbackPower;}}
	[SerializeField]
	private EaserEase _pullEaseType;
	public static EaserEase pullEaseType{get{return instance._pullEaseType;}}
	[SerializeField]
	private float _pullTime;
	public static float pullTime{get{return instance._pullTime;}}

	[SerializeField]
	private Vector3 _fieldMin;
	public static Vector3 fieldMin{get{return instance._fieldMin;}}
	[SerializeField]
	private Vector3 _fieldMax;
	public static Vector3 fieldMax{get{return instance._fieldMax;}}
	/// <summary>
	/// Both side points sit on the ground line fieldMin.y with z 0.
	/// </summary>
	public static Vector3 fieldLeftSide{get{return new Vector3(fieldMin.x, fieldMin.y, 0);}}
	public static Vector3 fieldRightSide{get{return new Vector3(fieldMax.x, fieldMin.y, 0);}}
	public static Vector3 fieldCenter{get{return new Vector3((fieldMax.x - fieldMin.x) / 2, fieldMin.y, 0);}}
	[SerializeField]
	private float _hitDelay = 0.1f;
	public static float hitDelay{get{return instance._hitDelay;}}
	[SerializeField]
	private float _groundHeight = 2f;
	public static float groundHeight{get{return instance._groundHeight;}}

	public CharacterStateData stateData{get{return factory.stateData;}}

	public static int enemysCount{get{return Singleton<BattleManager>.instance.enemys.Count;}}
	/// <summary>
	/// Builds a new list on each call, leaving out dead and still-spawning enemies, so changing it
	/// does not change enemys.
	/// </summary>
	public static List<CharacterBehavior> activeEnemys{get{List<CharacterBehavior> list =
			                Singleton<BattleManager>.instance.enemys.FindAll(e => !e.isDead && !e.isSpawning); return list;}}
	public static int enemysCountWithoutMinion
	{
		get
		{
			return Singleton<BattleManager>.instance.enemys.Count(c => !c.state.minion);
		}
	}

	/// <summary>
	/// Counts children of enemysParent, not the enemys list, so an enemy removed from the list but
	/// still parented there is treated as alive.
	/// </summary>
	public bool isEnemyAllDead
	{
		get
		{
			if(enemysParent.childCount == 0) return true;
			return false;
		}
	}

	public static bool IsPlayer(CharacterBehavior other)
	{
		return instance.player == other;
	}

	/// <summary>
	/// 챔피언이 소환됬을때
	/// </summary>
	public bool isChampionSpawn
	{
		get
		{
			return enemys.Exists(e =>
				{
					bool value = true;
					return e.state.champion == value;
				});
		}
	}

	/// <summary>
	/// 마지막 웨이브 (보스 소환 상황)
	/// 보스가 소환이 되면 나머지는 다 처치해도 전투 종료 이벤트가 발생 안함
	/// </summary>
	public static bool isFinishPhase {get{return instance._isFinishPhase;}}
	[SerializeField]
	private bool _isFinishPhase = false;

	// Use this for initialization
	void Start () {
        // These objects must exist before Update and AppalyDamage first touch them, and isEnded
        // starts true so an EndBattle call before any battle does nothing.
        battleInfo = new BattleInfo();
        totalHitsList = new List<TotalHits>();
        isEnded = true;
        isFinishedBattle = false;
        // stateData comes from factory, so factory must be assigned before Start runs.
        levelDifference = stateData.GetSkillData("level_difference");

        // Subscribed once for the object's lifetime; every player death leads to PlayerDead and so
        // to Lost.
        player.OnDead += HandleOnDead;

        // 0.5 s is the window for merging damage taken by the player into one popup.
        totalHitsTimer.time = 0.5f;		
	}

    // Update is called once per frame
    void Update()
    {
        // Once the player dies or the battle is disabled, waves, the one-second tick and popup
        // windows all stop advancing.
        if (player.isDead) return;
        if (!isBattleEnabled) return;

        // This can be true on many frames; FinishedWaves returns at once while EndBattle is
        // pending, and Win sets the result only once.
        if (battleWave.isFinished)
        {
            FinishedWaves();
        }

        // In merged-popup mode the player's running damage text is let go 0.5 s after the last
        // hit, and finished enemy entries are updated and then removed.
        if (totalText)
        {
            totalHitsTimer.UpdateTimer();
            if (totalHitsTimer.isFinished)
            {
                if (totalHitsText != null)
                {
                    totalDamage = 0;
                    totalHitsText = null;
                }
            }

            totalHitsList.ForEach(f => f.Update());
            totalHitsList.RemoveAll(r => r.isFinished == true);
        }

        TimerUpdate();

        battleWave.Update();
    }

    public static void PlayWarpStartSound()
    {
        Singleton<GameManager>.instance.PlaySound(instance.warpStartSound);
    }

    public static void PlayWarpEndSound()
    {
        Singleton<GameManager>.instance.PlaySound(instance.warpEndSound);
    }

	void TimerStart()
	{
		tick.StartTimer();
	}

	/// <summary>
	/// Each time the tick runs out, the player and every listed enemy, dead or spawning ones
	/// included, get OneSecond before the timer restarts.
	/// </summary>
	void TimerUpdate()
	{
		tick.UpdateTimer();
		if(tick.isFinished)
		{
			OneSecond(player);
			enemys.ForEach(e =>
			{
				OneSecond(e);
			});

			tick.StartTimer();
		}
	}

	public void SetPlayer()
	{
		// Position is set before PlayerManager prepares the battle player and before the object is
		// shown.
		player.transform.localPosition = playerPosition;
		Singleton<PlayerManager>.instance.SetBattlePlayer();
		player.gameObject.SetActive(true);
	}

    public void KillPlayer()
    {
        player.Kill();
    }

    private void HandleOnDead()
    {
        PlayerDead();
    }

	void PlayerDead()
	{
		player.gameObject.SetActive(false);
        Singleton<PlayerManager>.instance.Dead();

		MasterAudio.PlaySound(playerDeadSound);

		playerDeadEffect.Shoot();

        DropGibs(player.transform.position, "hero_gibs", 5);
		Lost();
	}

	/// <summary>
	/// distance is both the search limit and the best distance so far: each closer enemy shrinks
	/// it, and null comes back if none is nearer than the start value. Dead and spawning enemies
	/// count, measured from transform.position.
	/// </summary>
	public CharacterBehavior SearchClosestEnemy(Vector3 position, float distance = Mathf.Infinity)
	{
		CharacterBehavior found = null;

		foreach (CharacterBehavior enemy in enemys)
		{
		    float dist = Vector3.Distance(enemy.transform.position, position);
		    if (dist < distance)
			{
			    found = enemy;
			    distance = dist;
			}
		}
		return found;
	}

	/// <summary>
	/// distance is a minimum; each farther enemy raises it, and null comes back when none is
	/// farther than the start value.
	/// </summary>
	public CharacterBehavior SearchFarthestEnemy(Vector3 position, float distance = 0)
	{
		CharacterBehavior found = null;
		
		foreach (CharacterBehavior enemy in enemys)
		{
			float dist = Vector3.Distance(enemy.transform.position, position);
			if (dist > distance)
			{
				found = enemy;
				distance = dist;
			}
		}
		return found;
	}

    public event Action<CharacterBehavior, CharacterState> OnAddStateEffect;
    public event Action<CharacterBehavior, CharacterState> OnRemoveStateEffect;

	public Action<CharacterBehavior> OnDeadEnemy;
	/// <summary>
	/// Listeners run first, while the enemy is still in enemys. Non-minions add one clear_battle
	/// item, then effects and sound play, the enemy leaves the list, and the corpse effect gets the
	/// normalized player-to-enemy direction.
	/// </summary>
	public void EnemyDead(CharacterBehavior enemy)
	{
		if (OnDeadEnemy != null)
		{
			OnDeadEnemy(enemy);
		}

		if(enemy.state.minion == false)
		{
			Singleton<ItemManager>.instance.itemInventory.AddItem((int)ItemID.clear_battle, 1);
		}

		// The particle is placed at the manager's own position, not at the enemy.
		particle.transform.position = transform.position;
		particle.Spawn();

		enemyDeadEffect.transform.position = enemy.transform.position;
		// Subtracting a negative z moves the effect 0.1 further along +z from the enemy.
		enemyDeadEffect.transform.position -= new Vector3(0, 0, -0.1f);
		enemyDeadEffect.Shoot();
        
		enemys.Remove(enemy);

		MasterAudio.PlaySound(enemyDeadSound);

		Vector3 direction = enemy.transform.position - player.transform.position;
		direction.Normalize();

		battleEffectFactory.SetDeadEffect(enemy, enemy.characterSprite.sprite.spriteId, enemy.transform.position, direction, enemy.characterSprite.sprite.scale, enemy.motor.direction);
	}

	/// <summary>
	/// Counts by exact GameObject name, dead enemies included.
	/// </summary>
	public static int EnemyCount(string name)
	{
		return Singleton<BattleManager>.instance.enemys.Count(e => e.name == name);
	}

    /// <summary>
    /// Timer, sum and text for merging damage taken by the player; totalHitsList does the same per
    /// source and target for enemy popups.
    /// </summary>
    public Timer totalHitsTimer;
    public int totalHits;
    public int totalDamage;
    public BattleText totalHitsText;
    public List<TotalHits> totalHitsList;

    /// <summary>
    /// Switches AppalyDamage between merged running-total popups and one popup per hit.
    /// </summary>
    public bool totalText;
    /// <summary>
    /// Allows at most one random champion per pack; StartWave and FinishPack reset it.
    /// </summary>
    bool packChampion;

    /// <summary>
    /// Resets the champion flag and starts the wave, then empties enemys.
    /// </summary>
    public void StartWave()
    {
        packChampion = false;
        battleWave.StartWave();

        enemys.Clear();
    }

    /// <summary>
    /// The factory may return null, which is passed on. Anything spawned here gets the EnemyBody
    /// layer and is listed in enemys, so ticks, searches and counts include it.
    /// </summary>
    public CharacterBehavior SpawnEnemy(string name, Vector3 position, int level, string behaviour, bool champion, List<string> championNames, SpawnData spawnData = null)
    {
        CharacterBehavior enemy = factory.SpawnEnemy(name, position, level, behaviour, champion, championNames, spawnData);

        if (enemy == null) return null;

        enemy.characterSprite.sprite.gameObject.layer = LayerMask.NameToLayer("EnemyBody");
        enemys.Add(enemy.gameObject.GetComponent<CharacterBehavior>());
        return enemy;
    }

	public static void FinishPack()
	{
		instance.packChampion = false;
	}

	public static void FinishWave()
	{
	}

	/// <summary>
	/// Example: level 3 with no posters gives 3, below 5, so no champion. At level 5 with no
	/// champion yet in the pack, the last remaining spawn is always a champion and the others have
	/// a 50% chance; any champion sets packChampion and blocks more.
	/// </summary>
	bool RandomChampion(int level, BattlePack battlePack)
	{
		int extra = clearExtraLevel;
		if(level + extra < 5) return false;

		if(packChampion) return false;

		if(battlePack.remaining <= 1)
		{
			packChampion = true;
			return true;
		}

		if(UnityEngine.Random.value <= 0.5f)
		{
			packChampion = true;
			return true;
		}

		return false;
	}

	/// <summary>
	/// Restricted names spawn nothing. Bosses never become champions. A matching SpawnData spawns
	/// one enemy at once, while otherwise a SpawnPoint object near the player spawns count enemies.
	/// </summary>
	public void SetSpawnPoint(string name, int count, int level, BattlePack battlePack)
	{
		if(battlePack.IsRestriction(name)) return;

		CharacterState state = factory.stateData.GetData(name);

		
		bool isChampion = false;
		if(state.boss)
		{
			isChampion = false;
		}
		else
		{
			isChampion = RandomChampion(level, battlePack);
		}

		// Default behaviour name; only UpBottom and UpSideBottom change it to the _up, _bottom or
		// _side form.
		string behavior = name + "_spawn";

		SpawnData spawn = spawnData.Find((SpawnData s) => s.name == name);
		if(spawn != null)
		{
			Vector3 pos = spawn.position;
			List<string> champion = new List<string>();

			// Champion names come from the pack's wave first, then from the battle wave data, else
			// the list stays empty.
			if(battlePack.wave.champion != null && battlePack.wave.champion.Length > 0)
			{
				champion = new List<string>(battlePack.wave.champion);
			}
			else if(battlePack.battleWave.data.champion != null && battlePack.battleWave.data.champion.Length > 0)
			{
				champion = new List<string>(battlePack.battleWave.data.champion);
			}

			SpawnData.RandomType rand = SpawnData.RandomType.None;
			switch(spawn.randomType)
			{
				case SpawnData.RandomType.None:
					break;
				case SpawnData.RandomType.Side:
					// Side puts the enemy at x 11 or -1 with y 2. Up uses y 7 and Bottom y 1, each
					// with an integer x from Random.Range(0, 10), so 0 to 9.
					pos = new Vector3(UnityEngine.Random.value < 0.5f ? 11 : -1, 2, 0f);
					break;
				case SpawnData.RandomType.Up:
					pos = new Vector3(UnityEngine.Random.Range(0, 10), 7, 0f);
					break;
				case SpawnData.RandomType.Bottom:
					pos = new Vector3(UnityEngine.Random.Range(0, 10), 1, 0f);
					break;
				case SpawnData.RandomType.UpSide:
					break;
				case SpawnData.RandomType.BottomSide:
					rand = UnityEngine.Random.value < 0.5f ? SpawnData.RandomType.Side : SpawnData.RandomType.Bottom;
					if(rand == SpawnData.RandomType.Side)
					{
						pos = new Vector3(UnityEngine.Random.value < 0.5f ? 11 : -1, 2, 0f);
					}
					else
					{
						pos = new Vector3(UnityEngine.Random.Range(0, 10), 1, 0f);
					}
					break;
				case SpawnData.RandomType.UpBottom:
					rand = UnityEngine.Random.value < 0.5f ? SpawnData.RandomType.Up : SpawnData.RandomType.Bottom;
					if(rand == SpawnData.RandomType.Up)
					{
						pos = new Vector3(UnityEngine.Random.Range(0, 10), 7, 0f);
						behavior = name + "_spawn_up";
					}
					else
					{
						pos = new Vector3(UnityEngine.Random.Range(0, 10), 1, 0f);
						behavior = name + "_spawn_bottom";
					}
					break;
				case SpawnData.RandomType.UpSideBottom:
					int[] ary = new int[3];
					int r = CustomUtility.Choose(ary);
					if(r == 0)
					{
						pos = new Vector3(UnityEngine.Random.Range(0, 10), 7, 0f);
						behavior = name + "_spawn_up";
					}
					else if (r == 1)
					{
						pos = new Vector3(UnityEngine.Random.Range(0, 10), 1, 0f);
						behavior = name + "_spawn_bottom";
					}
					else if (r == 2)
					{
						// The side choice here also picks an integer height from Random.Range(2,
						// 6), so 2 to 5.
						pos = new Vector3(UnityEngine.Random.value < 0.5f ? 11 : -1, UnityEngine.Random.Range(2, 6), 0f);
						behavior = name + "_spawn_side";
					}
					break;
			}

			CharacterBehavior enemy = this.SpawnEnemy(name, pos, level, behavior, isChampion, champion, spawn);
			return;
		}

		SpawnObject spawnObject = Singleton<SpawnManager>.instance.Spawn("SpawnPoint");

		if(spawnObject == null) return;

		BattleSpawnPoint point = spawnObject.GetComponent<BattleSpawnPoint>();

		// The spawn point starts from the player's local x moved by up to 5 either way, is passed
		// through CustomUtility.Limit with 2 and 9, and is placed at height 2.7, depth 0.5.
		float X = player.transform.localPosition.x;
		X += UnityEngine.Random.Range(-5f, 5f);
		X = CustomUtility.Limit(X, 2, 9);

		Vector3 spawnPosition = new Vector3(X, 2.7f, 0.5f);
		spawnObject.transform.localPosition = spawnPosition;

		point.StartSpawn(name, count, level, battlePack);
	}

    /// <summary>
    /// Refreshes totals, then heals by totalLifePerSecond through the Regeneration case of Heal.
    /// </summary>
    private void OneSecond(CharacterBehavior chr)
    {
        chr.state.SetTotalEffect();

        Heal(chr, null, 0, 0, 0f, HealingType.Regeneration);
    }

    /// <summary>
    /// Picks a base amount by type, adds ceil(base times the healing bonuses), scales by (1 -
    /// loss), truncates, and caps health at totalMaxHealth. Example: regeneration 4 with a healing
    /// bonus of 0.25 gives 4 + ceil(1.0) = 5. A total of 0 or less returns 0 with no popup and no
    /// change to health.
    /// </summary>
    private static int Heal(CharacterBehavior target, CharacterState attackState, int value, int baseValue, float loss, HealingType type)
    {
        CharacterState state = target.state;
        state.SetTotalEffect();

        float healingBonus = 0f;
        int finalValue = 0;

        switch (type)
        {
            case HealingType.HealthGlobe:
                // Example: max health 200 gives ceil(12) = 12. A globe bonus of 0.5 adds (int)6,
                // and a healing bonus of 0.1 adds ceil(1.2) = 2, so 20 in total.
                value = (int)Mathf.Ceil(state.totalMaxHealth * 0.06f);
                finalValue += (int)(value * state.totalHealthGlobeHealingBonus);
                break;

            case HealingType.Hit:
                value = state.totalLifePerHit;
                if (attackState != null) value += attackState.totalLifePerHit;
                break;

            case HealingType.Kill:
                value = state.totalLifePerKill;
                if (attackState != null) value += attackState.totalLifePerKill;
                break;

            case HealingType.LifeSteal:
                float v = state.totalLifeSteal;
                if (attackState != null) v += attackState.totalLifeSteal;
                // baseValue is the damage dealt; 37 damage with 0.1 total life steal adds
                // ceil(3.7) = 4 to the passed value.
                value += (int)Mathf.Ceil(baseValue * v);
                break;

            case HealingType.Item:
                float itemBonus = state.totalItemEffectBonus;
                healingBonus += itemBonus;
                break;

            case HealingType.Artifact:
                float artifactBonus = state.totalArtifactEffectBonus;
                healingBonus += artifactBonus;
                break;

            case HealingType.Regeneration:
                value = state.totalLifePerSecond;
                break;

            case HealingType.LevelUp:
                // Level-up heals by the full max health, which the cap then clamps.
                value = state.totalMaxHealth;
                break;

            case HealingType.Revive:
                value = (int)Mathf.Ceil(state.totalMaxHealth * state.totalReviveHealth);
                break;
        }

        float bonus = state.totalHealingBonus;
        healingBonus += bonus;

        finalValue += (int)Mathf.Ceil(value * healingBonus);

        int totalHealValue = value + finalValue;

        float l = 1 - loss;

        // loss is a fraction taken away: 0.25 keeps 75%, and 20 becomes 15.
        totalHealValue = (int)(totalHealValue * l);

        if (totalHealValue <= 0)
        {
            return 0;
        }

        if (target.isPlayer)
        {
            PlayerManager.SetPlayerHealTextPopup("+" + totalHealValue);
        }

        state.health += totalHealValue;

        if (state.health > state.totalMaxHealth)
        {
            state.health = state.totalMaxHealth;
        }

        return totalHealValue;
    }

    public static int Healing(CharacterBehavior target, float value, float loss, HealingType type)
    {
        target.state.SetTotalEffect();
        // value is a fraction of max health: 0.3 of 150 gives 45, which Heal then treats by type.
        int heal = (int)(target.state.totalMaxHealth * value);
        return Heal(target, null, heal, 0, 0, type);
    }

	public static int Healing(CharacterBehavior target, int value, float loss, HealingType type)
	{
		return Heal(target, null, value, 0, loss, type);
	}

	public static int Healing(CharacterBehavior target, CharacterState state, float loss, HealingType type)
	{
		target.state.SetTotalEffect();
		// Uses the given state's healing fraction of the target's max health as the base amount.
		return Heal(target, null, (int)(target.state.totalMaxHealth * state.healing), 0, loss, type);
	}

	static bool IsBlocking(CharacterBehavior chr)
	{
		float value = chr.state.totalBlockChance;

		// Random.value lies in 0 to 1 inclusive, so a chance of 1 or more always blocks.
		if (UnityEngine.Random.value <= value) return true;

		return false;
	}

	static bool IsDodged(CharacterBehavior chr, CharacterBehavior chr2)
	{
		float chr1Value = chr.state.totalDodgeChance;
        float chr2Value = chr2.state.totalDodgeChance;

        if (chr2Value < 0f)
        {
            chr1Value += Mathf.Abs(chr2Value);
        }

		if (UnityEngine.Random.value <= chr1Value)
		{
			return true;
		}

		return false;
	}

	static bool IsRevive(CharacterBehavior chr)
	{
		float value = chr.state.totalReviveChance;

		if (UnityEngine.Random.value <= value) return true;

		return false;
	}

	/// <summary>
	/// A backstab needs a melee hit, both facing the same way, and the attacker not in front:
	/// against a left-facing target it must be at or right of the target's x, otherwise at or left
	/// of it.
	/// </summary>
	static bool IsBackstab(CharacterBehavior chr, CharacterBehavior target, DamageType damageType)
	{
		if (damageType != DamageType.Melee) return false;
		if (chr.motor.direction != target.motor.direction) return false;
		if (target.motor.direction == Direction.Left){
			if (chr.transform.position.x < target.transform.position.x) return false;
		}else{
			if (chr.transform.position.x > target.transform.position.x) return false;
		}
		return true;
	}

	/// <summary>
	/// A target at or below the summed slay level is always slain, whatever its health. Otherwise
	/// its health fraction must be at or under the slay health before the chance roll; threshold
	/// 0.2, target at 0.15 and chance 0.3 gives a 30% slay.
	/// </summary>
	static bool IsInstantlySlay(CharacterBehavior chr, CharacterBehavior target, CharacterState attackState)
	{
		int level = chr.state.totalInstantlySlayLevel;
		if (attackState != null) level += attackState.totalInstantlySlayLevel;
		if (target.state.level <= level) return true;

		float health = chr.state.totalInstantlySlayHealth;
		if (attackState != null) health += attackState.totalInstantlySlayHealth;
		if (target.state.healthValue > health) return false;

		float chance = chr.state.totalInstantlySlayChance;
		if (attackState != null) chance += attackState.totalInstantlySlayChance;
		if (UnityEngine.Random.value <= chance) return true;

		return false;
	}

	/// <summary>
	/// Fixed damage that skips dodge, block, resistances, heal-on-hit and reflection. Zero is
	/// ignored. Enemy popups jitter up to 0.5 around dropPoint, and the target gets a bare
	/// AttackInfo tagged Other with no source.
	/// </summary>
	public static void Damage(CharacterBehavior target, int value, DamageType damageType)
	{
		if(value == 0) return;
		target.state.SetTotalEffect();

		bool isFinished = target.IsDeadDamage(value);

		if(!target.isPlayer)
		{
			Vector3 pos = target.dropPoint;
			pos.x += UnityEngine.Random.Range(-0.5f, 0.5f);
			pos.y += UnityEngine.Random.Range(-0.5f, 0.5f);
			instance.SetTextPopup((string.Empty) + value, pos, false);
		}
		else
		{
			PlayerManager.SetPlayerDamageTextPopup("-" + value, false);
		}

		MasterAudio.PlaySound(instance.damageSound);

		AttackInfo attackInfo = new AttackInfo();
		attackInfo.damage = value;
		attackInfo.attackType = AttackType.Other;
		attackInfo.damageType = DamageType.Other;

		target.ApplyDamage(attackInfo);
	}

	public static void Damage(CharacterBehavior target, float value, DamageType damageType)
	{
		// value is a fraction of max health: 0.05 of 300 deals 15.
		int heal = (int)(target.state.totalMaxHealth * value);
		Damage(target, heal, damageType);
	}

    public static void Damage(CharacterBehavior target, int intValue, float floatValue, DamageType damageType)
    {
        // Flat plus fraction: 10 plus 0.1 of 200 max health deals 30.
        int heal = (int)(target.state.totalMaxHealth * floatValue);
        heal += intValue;
        Damage(target, heal, damageType);
    }

	/// <summary>
	/// Works out one hit from attacker chr to target. Every bonus is a multiple of the base roll,
	/// truncated alone and added, so bonuses do not compound; resistances then scale the sum. It
	/// writes the outcome into attackInfo and the ref flags and tells the attacker through Attack.
	/// </summary>
	private int Damage(CharacterBehavior chr, CharacterBehavior target, DamageType damageType, AttackType attackType, Element element, CharacterState attackState,
		ref bool isDodged, ref bool isBlocking, ref bool isFinished, ref AttackInfo attackInfo)
	{
		// A dodge ends the hit with 0 damage. isDodged is only ever set true, so later hits of the
		// same ApplyDamage loop still see it.
		if (IsDodged(target, chr))
		{
			target.Dodge();
			isDodged = true;
            attackInfo.IsDodge = true;
            attackInfo.isBlock = false;
            attackInfo.isCritical = false;
            attackInfo.isFinishEnemy = false;
            attackInfo.damage = 0;
            chr.Attack(attackInfo);
			return 0;
		}

		// The target is killed and the slay effect shown, but the calculation goes on and the hit
		// is still applied afterwards.
		if (IsInstantlySlay(chr, target, attackState))
		{
			attackInfo.IsDodge = true;
			attackInfo.isInstantlySlay = true;
			attackInfo.isFinishEnemy = true;
			target.Kill();
			battleEffectFactory.SetSlayEffect(target);
		}

		CharacterState state = chr.state;

		int minValue = 0;
		int maxValue = 0;
		float backstabValue = state.totalBackstabDamageBonus;
		float backstabCriticalChance = state.totalBackstabCriticalChance;
		float criticalChance = state.totalCriticalHitChance;
		float dropZoneBonus = 0f;
		float criticalDamage = state.totalCriticalHitDamage;

		bool minIgnore = false;

		if (attackState == null)
		{
			minValue = state.totalMinDamage;
			maxValue = state.totalMaxDamage;
		}
		else
		{
			// An attack state with no damage range of its own can never be blocked, and
			// AppalyDamage skips it entirely.
			if(attackState.totalMinDamage == 0 && attackState.totalMaxDamage == 0)
			{
				minIgnore = true;
			}
			
			minValue = state.totalMinDamage + attackState.totalMinDamage;
			maxValue = state.totalMaxDamage + attackState.totalMaxDamage;
			backstabValue += attackState.totalBackstabDamageBonus;
			criticalChance += attackState.totalCriticalHitChance;
			criticalDamage += attackState.totalCriticalHitDamage;
		}

		CharacterState meleeEffect = null;
		// Melee effect stats join only for melee hits from an attacker that has one.
		if(damageType == DamageType.Melee && chr.state.meleeEffect != null)
		{
			meleeEffect = chr.state.totalMeleeEffect;
		}
		if(meleeEffect != null)
		{
			minValue += meleeEffect.totalMinDamage;
			maxValue += meleeEffect.totalMaxDamage;
			backstabValue += meleeEffect.totalBackstabDamageBonus;
			backstabCriticalChance += meleeEffect.totalBackstabCriticalChance;
			criticalChance += meleeEffect.totalCriticalHitChance;
			criticalDamage += meleeEffect.totalCriticalHitDamage;
		}


		int damageValue = 0;

		bool isCritical = false;

		// Damage
		damageValue = UnityEngine.Random.Range(minValue, maxValue + 1);
		// damageValue stays as the base roll for every bonus below. Example: roll 10 with damage
		// bonus 0.2, sword bonus 0.5 and crit damage 1.0 gives 10 + 2 + 5 + 10 = 27.
		int totalDamage = damageValue;
		// Only a player that outlevels the target gets this. Player 15 against level 3 is a gap of
		// 12, capped to 10, so the bonus is 10 times damageBonus of the roll.
		if(chr.state.level > target.state.level)
		{
			if(chr.isPlayer)
			{
				int n = Mathf.Abs(chr.state.level - target.state.level);
				if(n != 0)
				{
					if(n > 10) n = 10;
					float f = levelDifference.damageBonus * n;
					int b = (int)(damageValue * f);
					totalDamage += b;
				}
			}
		}

		float dbs = 0f;
		dbs = state.totalDamageBonus;
		if(attackState != null)
		{
			dbs += attackState.totalDamageBonus;
		}
		if(meleeEffect != null)
		{
			dbs += meleeEffect.totalDamageBonus;
		}
		int dbValue = (int)(damageValue * dbs);
		totalDamage += dbValue;
		// 공격 타입에 따른 데미지 보너스
		float typeBonus = 0;

		switch(attackType)
		{
		case AttackType.Other:
			break;
		
		case AttackType.Sword:
			typeBonus = state.totalSwordDamageBonus;
			if(attackState != null)
			{
				typeBonus += attackState.totalSwordDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus += meleeEffect.totalSwordDamageBonus;
            }
			break;

		case AttackType.Axe:
			typeBonus = state.totalAxeDamageBonus;
			if(attackState != null)
			{
				typeBonus += attackState.totalAxeDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus += meleeEffect.totalAxeDamageBonus;
            }
			break;

		case AttackType.Spear:
			typeBonus = state.totalSpearDamageBonus;
			if(attackState != null)
			{
				typeBonus += attackState.totalSpearDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus += meleeEffect.totalSpearDamageBonus;
            }
			break;

		case AttackType.Piercing:
			typeBonus = state.totalPiercingDamageBonus;
			if(attackState != null)
			{
				typeBonus += attackState.totalPiercingDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus += meleeEffect.totalPiercingDamageBonus;
            }
			break;

		case AttackType.Fist:
			typeBonus = state.totalFistDamageBonus;
			if(attackState != null)
			{
				typeBonus += attackState.totalFistDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus += meleeEffect.totalFistDamageBonus;
            }
			break;

		case AttackType.Skill:
			break;
		}

		int attackTypeBonus = (int)(damageValue * typeBonus);
		totalDamage += attackTypeBonus;

		// 데미지 타입 (근접, 투사체, 폭발, 도트)에 따른 데미지 보너스
		float typeBonus2 = 0f;

		// Projectile, Explosion and DamageOverTime bonuses ignore the melee effect. DamageOverTime
		// adds two separate DoT stats, each from both attacker and attack state.
		switch (damageType)
		{
		case DamageType.Melee:
			typeBonus2 = state.totalMeleeDamageBonus;

			if(attackState != null)
			{
				typeBonus2 += attackState.totalMeleeDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus2 += meleeEffect.totalMeleeDamageBonus;
            }
			break;
		case DamageType.Projectile:
			typeBonus2 = state.totalProjectileDamageBonus;
			if(attackState != null)
			{
				typeBonus2 += attackState.totalProjectileDamageBonus;
			}
			break;
		case DamageType.Explosion:
			typeBonus2 = state.totalExplosionDamageBonus;
			if(attackState != null)
			{
				typeBonus2 += attackState.totalExplosionDamageBonus;
			}
			break;
		case DamageType.DamageOverTime:
			typeBonus2 = state.totalDOTDamageBonus;
			if(attackState != null)
			{
				typeBonus2 += attackState.totalDOTDamageBonus;

			}
			typeBonus2 += state.totalDamageOverTimeDamageBonus;
			if(attackState != null)
			{
				typeBonus2 += attackState.totalDamageOverTimeDamageBonus;
				
			}
			break;
		}

		int attackTypeBonus2 = (int)(damageValue * typeBonus2);
		totalDamage += attackTypeBonus2;

		// 속성에 따른 데미지 보너스
		float typeBonus3 = 0f;

		switch (element)
		{
		case Element.Physical:
			typeBonus3 = state.totalPhysicalDamageBonus;

			if(attackState != null)
			{
				typeBonus3 += attackState.totalPhysicalDamageBonus;
			}
           	if (meleeEffect != null)
            {
                typeBonus3 += meleeEffect.totalPhysicalDamageBonus;
            }
			break;
		case Element.Magic:
			typeBonus3 = state.totalMagicDamageBonus;
			if(attackState != null)
			{
				typeBonus3 += attackState.totalMagicDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus3 += meleeEffect.totalMagicDamageBonus;
            }
			break;
		case Element.Poison:
			typeBonus3 = state.totalPoisonDamageBonus;
			if(attackState != null)
			{
				typeBonus3 += attackState.totalPoisonDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus3 += meleeEffect.totalPoisonDamageBonus;
            }
			break;
		case Element.Fire:
			typeBonus3 = state.totalFireDamageBonus;
			if(attackState != null)
			{
				typeBonus3 += attackState.totalFireDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus3 += meleeEffect.totalFireDamageBonus;
            }
			break;
		case Element.Ice:
			typeBonus3 = state.totalIceDamageBonus;
			if(attackState != null)
			{
				typeBonus3 += attackState.totalIceDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus3 += meleeEffect.totalIceDamageBonus;
            }
			break;
		case Element.Lightning:
			typeBonus3 = state.totalLightningDamageBonus;
			if(attackState != null)
			{
				typeBonus3 += attackState.totalLightningDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonus3 += meleeEffect.totalLightningDamageBonus;
            }
			break;
		}

		int attackTypeBonus3 = (int)(damageValue * typeBonus3);
		totalDamage += attackTypeBonus3;

		// 챔피언을 공격할 시 추가 데미지
		if (target.state.champion || target.state.boss)
		{
			// Applies when the target is a champion or a boss.
			float typeBonusC = state.totalChampionDamageBonus;
			if(attackState != null)
			{
				typeBonusC += attackState.totalChampionDamageBonus;
			}
            if (meleeEffect != null)
            {
                typeBonusC += meleeEffect.totalChampionDamageBonus;
            }
			int attackTypeBonusC = (int)(damageValue * typeBonusC);
			totalDamage += attackTypeBonusC;
		}
		
		if(attackState != null && attackState.item == true)
		{
			float f = state.totalItemEffectBonus + attackState.totalItemEffectBonus;
			int b = (int)(damageValue * f);
			totalDamage += b;
		}

		if(attackState != null && attackState.throwingWeapon == true)
		{
			float f = state.totalThrowingWeaponDamageBonus + attackState.totalThrowingWeaponDamageBonus;
			int b = (int)(damageValue * f);
			totalDamage += b;
			// Throwing weapons, airborne targets and backstabs add to dropZoneBonus, which is
			// extra critical chance rather than damage.
			dropZoneBonus += state.totalThrowingWeaponCriticalChance;
		}

		if(attackState != null && attackState.bomb == true)
		{
			float f = state.totalBombDamageBonus + attackState.totalBombDamageBonus;
			int b = (int)(damageValue * f);
			totalDamage += b;
		}

		// A target counts as airborne when it is off the ground or flagged flying.
		if(target.motor.isGrounded == false || target.motor.fly == true)
		{
			float airb = state.totalAirDamageBonus;
			dropZoneBonus += state.totalAirborneCriticalChance;
			if(attackState != null)
			{
				airb += attackState.totalAirDamageBonus;
				dropZoneBonus += attackState.totalAirborneCriticalChance;
			}
            if (meleeEffect != null)
            {
                airb += meleeEffect.totalAirDamageBonus;
                dropZoneBonus += meleeEffect.totalAirborneCriticalChance;
            }
			int b1 = (int)(damageValue * airb);
			totalDamage += b1;
		}

		if(attackState != null && attackState.artifact == true)
		{
			float f = state.totalArtifactEffectBonus + attackState.totalArtifactEffectBonus;
			int b = (int)(damageValue * f);
			totalDamage += b;
		}
		
		if(attackState != null && attackState.skill == true)
		{
			float f = state.totalSkillDamageBonus + attackState.totalSkillDamageBonus;
			int b = (int)(damageValue * f);
			totalDamage += b;
		}

		// Scales with the attacker's current movementPower; only the attacker's own stats count
		// here.
		float mp = state.movementPower * state.totalMovementPowerDamageBonue;
		int mpp = (int)(damageValue * mp);
		totalDamage += mpp;

		if(IsBackstab(chr, target, damageType))
		{
			int b = (int)(damageValue * backstabValue);
			totalDamage += b;
			attackInfo.isBackstab = true;
			dropZoneBonus += backstabCriticalChance;
		}

		// Multiplies the whole critical chance, floored at 0. Base 0.1 plus an airborne 0.1 with a
		// multiplier of 1.5 gives a 0.3 chance.
		float cb = 1f;
		cb += chr.state.totalCriticalHitChanceBonus;
		if(attackState != null)
		{
			cb += attackState.totalCriticalHitChanceBonus;
		}
		if(cb < 0f) cb = 0f;
		if (UnityEngine.Random.value <= (criticalChance + dropZoneBonus) * cb)
		{
			int bonus = (int)(damageValue * criticalDamage);

			isCritical = true;

			totalDamage += bonus;
		}

		// The flat block amount is rolled between 70% and 100% of totalBlockAmout, so 10 gives 7
		// to 10. A block also needs a nonzero damage range, a nonzero roll and a passing block
		// chance; isBlocking is only ever set true, so it carries to later hits.
		int blockValue = target.state.totalBlockAmout;
		int btb = (int)(target.state.totalBlockAmout * 0.7f);
		int randomBlockValue = UnityEngine.Random.Range(btb, blockValue + 1);
		if (minValue != 0 && maxValue != 0 && randomBlockValue != 0 && !minIgnore && IsBlocking(target))
		{
			isBlocking = true;

			// Blocking first scales damage by 1 minus the block rate, floored at 0; the rolled
			// flat amount is taken off further down.
			float blockRate = 1f - target.state.totalBlockRate;
			if(blockRate < 0f) blockRate = 0f;
			totalDamage = (int)(totalDamage * blockRate);

			target.Block();
			
			if(totalDamage < 0) totalDamage = 0;
		}

		// Every single resistance is capped at 90%.
		float tr = 0.9f; // 90%

		float damageResist = 0;
		damageResist = target.state.totalDamageResist;
		if(damageResist > tr) damageResist = tr;
		damageResist = 1 - damageResist;
		// The general resist multiplies alone: 0.3 leaves 70%, and 0.95 is capped to leave 10%.
		totalDamage = (int)(totalDamage * damageResist);

		float damageTypeResist = 0;

		switch (damageType)
		{
		case DamageType.Melee:
			damageTypeResist = target.state.totalMeleeResist;
			break;
		case DamageType.Projectile:
			damageTypeResist = target.state.totalProjectileResist;
			break;
		case DamageType.Explosion:
			damageTypeResist = target.state.totalExplosionResist;
			break;
		case DamageType.DamageOverTime:
			damageTypeResist = target.state.totalDamageOverTimeResist;
			break;
		}

		if(damageTypeResist > tr) damageTypeResist = tr;

		float elementResist = 0;

		switch (element)
		{
		case Element.Physical:
			elementResist = target.state.totalPhysicalResist;
			break;
		case Element.Magic:
			elementResist = target.state.totalMagicResist;
			break;
		case Element.Poison:
			elementResist = target.state.totalPoisonResist;
			break;
		case Element.Fire:
			elementResist = target.state.totalFireResist;
			break;
		case Element.Ice:
			elementResist = target.state.totalIceResist;
			break;
		case Element.Lightning:
			elementResist = target.state.totalLightningResist;
			break;
		}

		if(elementResist > tr) elementResist = tr;

		float champR = 0f;

		// This resistance applies when the attacker is a champion.
		if(state.champion)
		{
			champR = target.state.totalChampionDamageResist;
		}

		float lr = 0f;

		// A player target that outlevels its attacker gets damageResist times the gap, capped at
		// 10 levels.
		if (target.state.level > chr.state.level && target.isPlayer)
		{
			int n = Mathf.Abs(chr.state.level - target.state.level);
			if(n != 0)
			{
				if(n > 10) n = 10;
				lr = levelDifference.damageResist * n;
			}
		}

		// The other resistances are added up before use: element 0.2, type 0.1 and level 0.05
		// leave 65%. Each is capped at 0.9, but the sum is not.
		float damageResists = elementResist + damageTypeResist + champR + lr;
		damageResists = 1 - damageResists;
		

		// Snapshot after block rate and general resist, before the flat block and summed
		// resistances; ignore-resist uses it as a floor.
		int totalDamage2 = totalDamage;

		if(isBlocking)
		{
			totalDamage -= randomBlockValue;
		}
		totalDamage = (int)(totalDamage * damageResists);

		float ignore = chr.state.totalIgnoreResist;

		// Example: snapshot 100 and 30 after resistances with ignore 0.5 gives 50.
		if(ignore > 0f)
		{
			int ignoreValue = (int)(totalDamage2 * ignore);

			if(totalDamage <= ignoreValue)
			{
				totalDamage = ignoreValue;
			}
		}

		// A player target takes less damage at low health: at 0.4 or less keep 95%, 0.3 or less
		// 90%, 0.2 or less 75%, 0.1 or less 50%; 40 damage at 0.15 becomes 30.
		if(target.isPlayer)
		{
			if (target.state.healthValue <= 0.4f)
			{
				float dre = 0.95f;

				if (target.state.healthValue <= 0.1f)
				{
					dre = 0.5f;
				}
				else if (target.state.healthValue <= 0.2f)
				{
					dre = 0.75f;
				}
				else if (target.state.healthValue <= 0.3f)
				{
					dre = 0.9f;
				}

				totalDamage = (int)(totalDamage * dre);
			}
		}

		// Any hit that got this far deals at least 1.
		if(totalDamage <= 0) totalDamage = 1;

		// Rewritten on every hit, so it reflects the latest hit's damage.
		isFinished = target.IsDeadDamage(totalDamage);

		attackInfo.IsDodge = false;
		attackInfo.isBlock = isBlocking;
		attackInfo.isCritical = isCritical;
		attackInfo.isFinishEnemy = isFinished;
		attackInfo.damage = totalDamage;
        chr.Attack(attackInfo);

		return totalDamage;
	}

	/// <summary>
	/// Skipped once the attacker is dead. The victim's life-steal resistance is the loss for all
	/// three heals. Heal-on-hit runs only when hitHeal is set, life steal always, and heal-on-kill
	/// only when the hit finishes the target.
	/// </summary>
	private void HitToHeal(CharacterBehavior chr, CharacterState state, CharacterState target, int damage,
		bool finish, bool hitHeal)
	{
		if(chr.isDead) return;

		float LSresist = target.totalLifeStealResist;

		if (hitHeal)
		{
			Heal(chr, state, 0, damage, LSresist, HealingType.Hit);
		}

		Heal(chr, state, 0, damage, LSresist, HealingType.LifeSteal);

		if (finish)
		{
			Heal(chr, state, 0, damage, LSresist, HealingType.Kill);
		}
	}

	/// <summary>
	/// One hit plus the whole part of the chance, plus one more with the fractional part as its
	/// chance: 1.3 gives 2, or 3 with 30%. A chance of -1.5 gives 0 hits, so the ApplyDamage loop
	/// does nothing.
	/// </summary>
	int HitCount(float multiAttackChance)
	{
		int finalCount = 1;

		int i = (int)multiAttackChance;

		float f = multiAttackChance % 1;

		if (UnityEngine.Random.value <= f)
		{
			i += 1;
		}
		finalCount += i;

		return finalCount;
	}

	/// <summary>
	/// Rolls only for a finishing hit and heals before revival; it runs before AppalyDamage applies
	/// that hit.
	/// </summary>
	void Revive(CharacterBehavior target, AttackInfo attackInfo)
	{
		if(!attackInfo.isFinishEnemy) return;
		
		if (IsRevive(target))
		{
			Healing(target, target.state.totalReviveHealth, 0, HealingType.Revive);
			target.Revive();
		}
	}

	/// <summary>
	/// Sets the element, damage type, hit count, pull and knockback once, then loops the hits. Each
	/// hit is calculated, may revive the target, and is applied; the loop stops once the target is
	/// dead. Finishing drops and player-kill slow motion follow the loop.
	/// </summary>
	private void ApplyDamage(CharacterBehavior source, CharacterBehavior target, Vector3 attackPoint,
		DamageType damageType, AttackType attackType, CharacterState attackState, BattleWeapon weapon, Projectile projectile)
	{
		source.state.SetTotalEffect();
		target.state.SetTotalEffect();
	
		CharacterState state = source.state;
        CharacterState meleeEffect = null;

		Element element = state.element;

		if (attackState != null)
		{
			element = attackState.element;

			// An explosive attack state turns any damage type into Explosion, which changes which
			// bonuses and resistances apply.
			if (attackState.explosion)
			{
				damageType = DamageType.Explosion;
			}
		}

		Vector3 dir = target.transform.position - source.transform.position;
		dir.Normalize();

		float multiChance = state.totalMultiAttackChance;

		Vector2 knockback = state.totalKnockbackPower;

		float knockbackBonus = state.totalKnockbackPowerBonus;// 넉백 강도

		if (attackState != null)
		{
			multiChance += attackState.totalMultiAttackChance;
			knockback += attackState.totalKnockbackPower;
			knockbackBonus += attackState.totalKnockbackPowerBonus;
		}

		// A melee attacker that is moving replaces the summed knockback with (meleeKnockback, 0);
		// a melee effect then still adds to it.
		if(damageType == DamageType.Melee && source.motor.isMoving)
		{
			knockback = new Vector2(meleeKnockback, 0);
		}

		if(damageType == DamageType.Melee && source.state.meleeEffect != null)
		{
			meleeEffect = source.state.totalMeleeEffect;
		}

        if (meleeEffect != null)
        {
            multiChance += meleeEffect.totalMultiAttackChance;
            knockback += meleeEffect.totalKnockbackPower;
            knockbackBonus += meleeEffect.totalKnockbackPowerBonus;
        }

		int hitCount = HitCount(multiChance);

		bool isDodged = false;
		bool isBlocking = false;
		bool isFinished = false;

		bool isHitback = false;

		AttackInfo attackInfo = new AttackInfo();
		attackInfo.damagePoint = target.transform.position;
		attackInfo.attackPoint = attackPoint;
		attackInfo.source = source;
		attackInfo.target = target;
		attackInfo.damageType = damageType;
		attackInfo.attackType = attackType;
		attackInfo.element = element;
		attackInfo.hitCount = hitCount;
		attackInfo.hitCounter = 0;
		attackInfo.projectile = projectile;
		attackInfo.attackState = attackState;

		float pullPower = 0f;
		pullPower = state.totalPullPower;
		if(attackState != null)
		{
			pullPower += attackState.pullPower;
		}

		bool hitHeal = true;
		// Mirage weapons neither heal on hit nor get knocked back by hitback.
		if(weapon != null && weapon.isMirage)
		{
			hitHeal = false;
		}

		bool isPull = false;
		
		for (int i = 0; i < hitCount; i++)
		{	
			attackInfo.hitCounter += 1;

			int damageValue = Damage (source, target, damageType, attackType, element, attackState, ref isDodged, ref isBlocking, ref isFinished, ref attackInfo);// calc

			Revive(target, attackInfo);

			// damage apply
			AppalyDamage(attackInfo, hitHeal);
			
			// Health is forced to 0 on death so no negative value remains.
			if(target.isDead)
			{
				target.state.health = 0;
				break;
			}

			if(isDodged == false)
			{
				// Pull happens at most once per call, on the first hit that came after no dodge.
				if(pullPower > 0f)
				{
					if(!isPull)
					{
						isPull = true;
						float resist = target.state.totalPullResist;
						target.motor.PullForce(attackPoint, pullPower, resist);
					}
				}
			}

			if(isDodged == false && isBlocking == false)
			{
				if (knockback != Vector2.zero)
				{
					// KNOCK BACK 저항
					if(!isHitback)
					{
						// Knockback applies at most once, scaled by (1 + bonus) and by (1 -
						// resist) floored at 0, and mirrored when the target is left of the
						// source. (3, 1) with bonus 0.5 and resist 0.2 gives (3.6, 1.2), or (-3.6,
						// 1.2) leftward.
						isHitback = true;
						float knockbackResist = 1 - target.state.totalKnockbackResist;
						if(knockbackResist < 0f) knockbackResist = 0f;
						// 넉백 강도
						float tkb = 1f + knockbackBonus;

						knockback *= tkb;

						knockback *= knockbackResist;
						if (dir.x < 0)
						{
							knockback.x = -knockback.x;
						}
						target.motor.Knockback(knockback, false);
					}
				}
			}
		}

		// A blocked melee attack pushes the attacker back by blockKnockback, away from the target
		// and scaled by the attacker's knockback resist.
		if(attackInfo.isBlock && attackInfo.damageType == DamageType.Melee)
		{
            float knockbackResist = 1 - source.state.totalKnockbackResist;
			if(knockbackResist < 0f) knockbackResist = 0f;

			// 기본 넉백 효과
			Vector2 hitKnockback = new Vector2(blockKnockback, 0);
			
			if (dir.x > 0)
			{
				hitKnockback.x = -hitKnockback.x;
			}
			hitKnockback *= knockbackResist;
			source.motor.Knockback(hitKnockback, false);
		}

		bool hitBack = true;
		if(weapon != null && weapon.isMirage)
		{
			hitBack = false;
		}
		if(hitBack)
		{
			float ha = state.totalHitbackResist;
			if(attackState != null)
			{
				ha += attackState.totalHitbackResist;
			}

			// Hitback pushes the attacker back after a melee hit that did not kill, while summed
			// hitback resist is below 1; a player target must be moving for it to happen.
			if(!isFinished && attackInfo.damageType == DamageType.Melee)
			{
				bool hb = true;
				if(target.isPlayer)
				{
					if(!target.motor.isMoving) hb = false;
				}

				if(ha < 1f)
				{
					if(hb)
					{
                        float knockbackResist = 1 - source.state.totalKnockbackResist;
			            if(knockbackResist < 0f) knockbackResist = 0f;

						Vector2 hitKnockback2 = new Vector2(hitkKnockback, 0);
						if (dir.x > 0)
						{
							hitKnockback2.x = -hitKnockback2.x;
						}

						hitKnockback2 *= knockbackResist;

						source.motor.Knockback(hitKnockback2, false);
					}
				}
			}
		}
		if (isFinished)
		{
			Finished (state, attackState, target);
		}

		if(attackInfo.source.isPlayer)
		{
            if (isFinished)
            {
                // The last-kill slow plays when enemysParent has no children left, the kill slow
                // otherwise.
                if (instance.enemysParent.childCount == 0)
                {
                    battleEffectFactory.LastKillSlow();
                }
                else
                {
                    battleEffectFactory.KillSlow();
                }
			}
		}
	}

	public void ApplyTrampleDamage(CharacterBehavior source, CharacterBehavior target, Vector3 attackPoint, Trample trample)
	{
		// Dead targets are ignored, and the trample's Hit hook runs before the damage.
		if(target.isDead) return;

		trample.Hit();
		ApplyDamage(source, target, attackPoint, DamageType.Trample, AttackType.Trample, trample.state, null, null);
	}

	public void ApplyHeadbuttDamage(CharacterBehavior source, CharacterBehavior target, Vector3 attackPoint, Headbutt headbutt)
	{
		if(target.isDead) return;

		headbutt.Hit();
		ApplyDamage(source, target, attackPoint, DamageType.Headbutt, AttackType.Headbutt, headbutt.state, null, null);
	}

	public void ApplyWeaponDamage(CharacterBehavior source, CharacterBehavior target, Vector3 attackPoint, BattleWeapon weapon)
	{
		if(target.isDead) return;

		weapon.HitWeapon();
		// The attack state is the source's weapon, and the weapon's attackType picks the type
		// bonus.
		ApplyDamage(source, target, attackPoint, DamageType.Melee, weapon.attackType, source.weapon, weapon, null);
	}

	public void ApplyMeleeDamage(CharacterBehavior source, CharacterBehavior target, Vector3 attackPoint, Projectile projectile)
	{
		if(target.isDead) return;

		// Melee damage from a projectile object, with CollideEnemy called after the damage.
		ApplyDamage(source, target, attackPoint, DamageType.Melee, AttackType.Other, projectile.state, null, projectile);
		projectile.CollideEnemy(target);
	}

	public void ApplyProjectileDamage(CharacterBehavior source, CharacterBehavior target, Vector3 attackPoint, Projectile projectile)
	{
		// Ground-attack projectiles pass through flying targets and targets that are off the
		// ground.
		if(target.isDead || projectile.isDead) return;

		if(projectile.state.groundAttack == true && target.state.isFlying == true) return; // 지상공격 투사체일 경우 날아다니는 몬스터 무시

		if(projectile.state.groundAttack == true && target.motor.isGrounded == false) return; // 지상공격 투사체일 경우 떠있는 몹 무시

		ApplyDamage(source, target, attackPoint, DamageType.Projectile, projectile.state.attackType, projectile.state, null, projectile);
		projectile.CollideEnemy(target);
	}

	/// <summary>
	/// Runs Damage stack times and applies the summed damage as one event without heal-on-hit;
	/// there is no revive, pull or knockback. attackState must be non-null because its skill flag
	/// is read.
	/// </summary>
	public void ApplyDamageOverTime(CharacterBehavior source, CharacterBehavior target, Vector3 attackPoint,
		CharacterState attackState, int stack = 1)
	{
		DamageType damageType = DamageType.DamageOverTime;

		source.state.SetTotalEffect();
		target.state.SetTotalEffect();

		CharacterState state = source.state;

		Element element	= state.element;

		if (attackState != null)
		{
			element = attackState.element;
		}

		bool isDodged = false;
		bool isBlocking = false;
		bool isFinished = false;

		AttackInfo attackInfo = new AttackInfo();
		attackInfo.source = source;
		attackInfo.target = target;
		attackInfo.damageType = damageType;
		attackInfo.element = element;
		attackInfo.attackType = AttackType.Other;
		attackInfo.hitCount = stack;
		attackInfo.hitCounter = stack;
		attackInfo.attackState = attackState;

		AttackType attackType = AttackType.Other;

		// Skill states get AttackType.Skill, which adds no weapon-type bonus in Damage.
		if (attackState.skill)
		{
			attackType = AttackType.Skill;
		}

		int dValue = 0;

		for (int i = 0; i < stack; i++)
		{
			int damageValue = Damage (source, target, damageType, attackType, element, attackState, ref isDodged, ref isBlocking, ref isFinished, ref attackInfo);// calc

			dValue += damageValue;
		}

		attackInfo.damage = dValue;
		AppalyDamage(attackInfo, false);

		if (isFinished)
		{
			Finished (state, attackState, target);
		}
	}


	/// <summary>
	/// 본인이 체력을 회복, 도트 데미지 등등 실제 공격이 아니여서 hitHeal을 false로 했음
	/// </summary>
	/// <param name="attackInfo">Attack info.</param>
	/// <param name="hitHeal">If set to <c>true</c> hit heal.</param>
	void AppalyDamage(AttackInfo attackInfo, bool hitHeal)
	{
		// Dodged hits only play a sound. Otherwise it shows popups and shakes the camera on a
		// crit, then heals the attacker, tells it of a kill, and damages the target. After the
		// attack effect, a block reflection runs on blocks and a damage reflection every time.
		if(attackInfo.attackState != null)
		{
			if(attackInfo.attackState.minDamage == 0 && attackInfo.attackState.maxDamage == 0) return;
		}

		if(attackInfo.IsDodge)
		{
			MasterAudio.PlaySound(dodgeSound);
		}
		else
		{
			if(attackInfo.isBlock) MasterAudio.PlaySound(blockSound);

			Vector3 pos = attackInfo.target.dropPoint;
			pos.x += UnityEngine.Random.Range(-0.5f, 0.5f);
			pos.y += UnityEngine.Random.Range(-0.5f, 0.5f);

			if(!attackInfo.target.isPlayer)
			{
				if(totalText)
				{
					// One merged entry per source and target pair; a new pair makes a fresh popup
					// and entry.
					TotalHits _f = totalHitsList.Find((TotalHits f) =>
						{
							return f.target == attackInfo.target && f.source == attackInfo.source;
						});

					if(_f != null)
					{
						_f.Reset(attackInfo.damage, pos);
					}
					else
					{
						BattleText f = SetTextPopup((string.Empty) + attackInfo.damage, pos, attackInfo.isCritical);
						totalHitsList.Add(new TotalHits(f, attackInfo.source, attackInfo.target, 0.5f, attackInfo.damage));
					}
				}
				else
				{
					SetTextPopup((string.Empty) + attackInfo.damage, pos, attackInfo.isCritical);
				}
			}
			else
			{
				if(totalText)
				{
					// Each hit restarts the 0.5 s window and grows the running sum: 5 then 7
					// inside it shows "-5", then "-12".
					totalHitsTimer.StartTimer();
					totalDamage += attackInfo.damage;
					if(totalHitsText == null)
					{
						totalHitsText = PlayerManager.SetPlayerDamageTextPopup("-" + totalDamage, false);
					}
					else
					{
						totalHitsText.textMesh.text = "-" + totalDamage;
						totalHitsText.ResetTimer();
					}
				}
				else
				{
					PlayerManager.SetPlayerDamageTextPopup("-" + attackInfo.damage, attackInfo.isCritical);
				}
			}
			
			if(attackInfo.isCritical)
			{
				ScreenEffectManager.ShakeCamera(0.25f, new Vector3(-0.2f, -0.1f, 0), new Vector3(0.2f, 0.1f, 0));
			}
			// A finishing hit plays none of these hit sounds.
			if(!attackInfo.isFinishEnemy)
			{
				if(attackInfo.finisher == true)
				{
					MasterAudio.PlaySound(finishSound);
				}
				else if(attackInfo.isCritical)
				{
					MasterAudio.PlaySound(criticalDamageSound);
				}
				else
				{
					MasterAudio.PlaySound(damageSound);
				}
			}

			HitToHeal(attackInfo.source, attackInfo.attackState, attackInfo.target.state, attackInfo.damage,
				attackInfo.isFinishEnemy, hitHeal);
            if (attackInfo.isFinishEnemy)
            {
                attackInfo.source.FinishEnemy(attackInfo);
            }
			attackInfo.target.ApplyDamage(attackInfo);

			battleEffectFactory.SetAttackEffect(attackInfo);

			if(attackInfo.isBlock)
			{
				BlockReflection(attackInfo.target, attackInfo.source, attackInfo.damage);
			}
			DamageReflection (attackInfo.target, attackInfo.source, attackInfo.damage);
		}
	}

	/// <summary>
	/// 방어시 받는 데미지에 상수배를 해서 공격자에게 되돌림
	/// </summary>
	private void BlockReflection(CharacterBehavior source, CharacterBehavior target, int damage)
	{
		if(damage <= 0) return;

		float reflection = source.state.totalBlockReflection;
		if(reflection <= 0f) return;

		int blockDamage = (int)(damage * reflection);

		if(damage <= 0) return;

		bool isFinished = false;
		
		if((target.state.health + blockDamage) <= 0)
		{
			isFinished = true;
		}

		AttackInfo attack = new AttackInfo();
		attack.damageType = DamageType.Reflection;
		attack.attackType = AttackType.Other;
		attack.isBlock = false;
		attack.isCritical = false;
		attack.IsDodge = false;
		attack.hitCount = 1;
		attack.hitCounter = 1;
		attack.isFinishEnemy = isFinished;
		attack.damage = blockDamage;
		target.ApplyDamage (attack);
		return;
	}

	/// <summary>
	/// 공격후 받은 데미지에 상수배를 해서 가격자에게 되돌림
	/// </summary>
	private void DamageReflection(CharacterBehavior source, CharacterBehavior target, int damage)
	{
		// Same shape as BlockReflection, using totalDamageReflection; it runs on every applied hit
		// that is not dodged.
		if(damage <= 0) return;

		float reflection = source.state.totalDamageReflection;
		if(reflection <= 0f) return;

		int reflectionDamage = (int)(damage * reflection);

		if(damage <= 0) return;

		bool isFinished = false;
		if((target.state.health + reflectionDamage) <= 0)
		{
			isFinished = true;
		}

		AttackInfo attack = new AttackInfo();
		attack.damageType = DamageType.Reflection;
		attack.attackType = AttackType.Other;
		attack.isBlock = false;
		attack.isCritical = false;
		attack.IsDodge = false;
		attack.hitCount = 1;
		attack.hitCounter = 1;
		attack.isFinishEnemy = isFinished;
		attack.damage = reflectionDamage;
		target.ApplyDamage (attack);
		return;
	}

	
	/// <summary>
	/// The whole part plus one more with the fractional part as its chance: 1.4 gives 1, or 2 with
	/// 40%.
	/// </summary>
	int ExtraCoin(float goldFind)
	{
		int number = 0;
		number = (int)goldFind;
		float f = goldFind % 1;

		if(UnityEngine.Random.value <= f)
		{
			number += 1;
		}

		return number;
	}

	/// <summary>
	/// Adds find and XP stats from the killer, its attack state and the victim. Only non-player
	/// victims give XP, coins and rolls for a globe and an item bag.
	/// </summary>
	private void Finished(CharacterState state, CharacterState attackState, CharacterBehavior target)
	{
		Vector3 position = target.dropPoint;

		float goldFind = state.totalGoldFind + target.state.totalGoldFind;
		float globeFind = state.totalGlobeFind + target.state.totalGlobeFind;
		float itemFind = state.totalItemFind + target.state.totalItemFind;
		float battleXPBonus = state.totalBattleXPBonus;
		float XPBonus = state.totalXPBonus;

		if (attackState != null)
		{
			goldFind += attackState.totalGoldFind;
			globeFind += attackState.totalGlobeFind;
			itemFind += attackState.totalItemFind;
			battleXPBonus += attackState.totalBattleXPBonus;
			XPBonus += attackState.totalXPBonus;
		}

		if (!target.isPlayer)
		{
			int xp = target.state.totalXP;
			float XPBonitem = target.state.totalBattleXPBonus;
			float XPBonitem2 = target.state.totalXPBonus;

			float xpb = XPBonus + battleXPBonus + XPBonitem + XPBonitem2;

			// 50 XP with bonuses summing to 0.3 grants 65.
			xp += (int)(xp * xpb);

			PlayerManager.AddXP(xp);

			
			// Gold 30 with gold find 0.5 gives 45, spread over 1 + ExtraCoin(0.5) coins, which is
			// 1 or 2.
			int coinValue = 1 + ExtraCoin(goldFind);

			int g = target.state.totalGold;

			g += (int)(g * goldFind);

			DropCoin(position, g, coinValue);
			
			float dropGlobe = globeFind;
			
			if (UnityEngine.Random.value <= dropGlobe)
			{
				DropGlobe(position);
			}

			// 아이템 백 드롭
			float itemChance = itemFind;
			if (UnityEngine.Random.value <= itemChance)
			{
				DropItemBag(position);
			}


		}
		
	}

	public static void AddStateEffect(CharacterBehavior target, string stateName, CharacterBehavior source, bool meleeEffect)
	{
		CharacterState state = instance.stateData.GetSkillData (stateName);
		AddStateEffect (target, state, source, meleeEffect);
	}

    /// <summary>
    /// stack 0 means no limit. Otherwise existing copies get their timers refreshed, and no new
    /// copy is added once there are stack of them; stack 3 with 3 present only refreshes.
    /// </summary>
    public static void AddStateEffect(CharacterBehavior target, CharacterState state, CharacterBehavior source, bool meleeEffect)
    {
        if (state.stack != 0)
        {
            var list = target.effects.FindAll(e => e.state == state);
            if (list.Count > 0)
            {
                list.ForEach(e =>
                {
                    e.RefreshTimer();
                });
            }

            if (list.Count >= state.stack)
            {
                return;
            }
        }

        StateEffect stateEffect = new StateEffect();
        // The effect joins target.effects before Start runs, then the state is added and listeners
        // are told.
        target.effects.Add(stateEffect);
        stateEffect.Start(target, state, source, meleeEffect);

		target.AddState(state);

        if (instance.OnAddStateEffect != null)
        {
            instance.OnAddStateEffect(target, state);
        }
	}

	public static void RemoveAllStateEffect(CharacterBehavior target, string stateName)
	{
		CharacterState state = instance.stateData.GetSkillData (stateName);
		RemoveAllStateEffect (target, state);
	}

	public static void RemoveAllStateEffect(CharacterBehavior target, CharacterState state)
	{
		// FindAll gives a separate list, so Remove calls run over that copy while target.effects
		// may change.
		var list = target.effects.FindAll(e => e.state == state);

        list.ForEach(e =>
		{
			e.Remove();
		});

		target.RemoveState(state);

        if (instance.OnRemoveStateEffect != null)
        {
            instance.OnRemoveStateEffect(target, state);
        }
	}

	public static void RemoveStateEffect(CharacterBehavior target, string stateName, int count = 1)
	{
		CharacterState state = instance.stateData.GetSkillData(stateName);
		RemoveStateEffect (target, state, count);
	}

	public static void RemoveStateEffect(CharacterBehavior target, CharacterState state, int count)
	{
		// Removes at most count matching effects, fewer if fewer exist, yet RemoveState and the
		// event run once either way.
		var list = target.effects.FindAll(e => e.state == state);

		for(int i = 0; i < count; ++i)
		{
			if (i >= list.Count) break;
			list[i].Remove();
		}

		target.RemoveState(state);

        if (instance.OnRemoveStateEffect != null)
        {
            instance.OnRemoveStateEffect(target, state);
        }
	}

    public void DropCoin(Vector3 position, int value, int count = 3)
    {
		if(value <= 0) return;

        // Integer division spreads the value: 45 over 2 coins gives 22 each.
        int coinValue = value / count;
        
        for(int i = 0; i < count; i++)
        {
            SpawnObject spawnObject = Singleton<SpawnManager>.instance.Spawn("Coin");

            // A failed spawn stops the loop, so fewer coins can appear.
            if (spawnObject == null) return;

            Coin coin = spawnObject.GetComponentInChildren<Coin>();
            coin.value = coinValue;

            spawnObject.transform.position = position;
            Vector3 r = spawnObject.transform.localPosition;
            // The world position is set first, then local z is zeroed so coins sit on the parent's
            // plane.
            r.z = 0;
            spawnObject.transform.localPosition = r;
            spawnObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(coinDropForceMin.x, coinDropForceMin.y),
			                                                             UnityEngine.Random.Range(coinDropForceMax.x, coinDropForceMax.y)));
        }
    }

    public void GetCoin(Coin coin)
    {
        player.GetCoin();
        Singleton<GameManager>.instance.PlaySound(coinGetSound, 0.75f, 1f);
        // Adds a fixed 10 gold to the inventory.
        Singleton<ItemManager>.instance.itemInventory.ChangeGold(10);
    }

    public void DropGlobe(Vector3 position)
    {
        SpawnObject spawnObject = Singleton<SpawnManager>.instance.Spawn("GlobeSpawn");

        if (spawnObject == null) return;

        spawnObject.transform.position = position;
        Vector3 r = spawnObject.transform.localPosition;
        r.z = 0;
        spawnObject.transform.localPosition = r;

        // Horizontal force is 180 to 240 in a random direction; vertical force is 240 to 320.
        float dir1 = 180f;
        float dir2 = 240f;
        float dir3 = 0f;

        if (UnityEngine.Random.value < 0.5f)
        {
            dir3 = UnityEngine.Random.Range(-dir1, -dir2);
        }
        else
        {
            dir3 = UnityEngine.Random.Range(dir1, dir2);
        }

        spawnObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(dir3, UnityEngine.Random.Range(240f,320f)));
    }

    public void GetGlobe(Globe globe)
    {
        player.GetGlobe();
        player.state.SetTotalEffect();
        Singleton<GameManager>.instance.PlaySound(globeGetSound);
        // The HealthGlobe case replaces the 0, healing 6% of max health rounded up plus bonuses.
        Healing(player, 0, 0, HealingType.HealthGlobe);
    }

    /// <summary>
    /// Weighted pick over items tagged "battledropitem", using each item's weight; -1 when there
    /// are none.
    /// </summary>
    int GetItemBagItemID()
    {
        List<Item> items = new List<Item>(Singleton<ItemManager>.instance.GetItems("battledropitem"));

        if (items.Count == 0)
        {
            return -1;
        }

        int itemID = -1;

        float[] ary = new float[items.Count];
        for (int i = 0; i < ary.Length; i++)
        {
            ary[i] = items[i].weight;
        }
        itemID = items[CustomUtility.Choose(ary)].id;

        return itemID;
    }

    public void DropItemBag(Vector3 position)
    {
        int i = GetItemBagItemID();

        if (i == -1)
        {
            return;
        }

        SpawnObject spawnObject = Singleton<SpawnManager>.instance.Spawn("ItemBagSpawn");

        if (spawnObject == null) return;

        ItemBagSpawn itemBag = spawnObject.GetComponent<ItemBagSpawn>();

        if (itemBag != null)
        {
            // Each bag holds one of the chosen item.
            itemBag.value = 1;
            itemBag.itemID = i;
            itemBag.type = 0;
        }

        spawnObject.transform.position = position;
        Vector3 r = spawnObject.transform.localPosition;
        r.z = 0;
        spawnObject.transform.localPosition = r;

        float dir1 = 180f;
        float dir2 = 240f;
        float dir3 = 0f;
        
        if (UnityEngine.Random.value < 0.5f)
        {
            dir3 = UnityEngine.Random.Range(-dir1, -dir2);
        }
        else
        {
            dir3 = UnityEngine.Random.Range(dir1, dir2);
        }
        
        spawnObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(dir3, UnityEngine.Random.Range(240f,320f)));
    }

    void _GetItem(Vector3 position, int itemID, int value, bool onEvent)
    {
        Singleton<GameManager>.instance.PlaySound(itemBagGetSound);

        GameManager.ChangeItem(itemID, value, false);

        battleEffectFactory.SetItemGetEffect(position, itemID);

        if (onEvent)
        {
            // Only when onEvent is set does the player get its item hook; bag pickups set it,
            // end-of-battle meat does not.
            player.GetItem(itemID);
        }
    }

    public static void GetItem(Vector3 position, int itemID, int value, bool onEvent)
    {
        instance._GetItem(position, itemID, value, onEvent);
    }

    void _GetItemBag(ItemBag itemBag)
    {
        _GetItem(itemBag.transform.position, itemBag.itemID, itemBag.value, true);
    }

    public static void GetItemBag(ItemBag itemBag)
    {
        instance._GetItemBag(itemBag);
    }

    public void DropGibs(Vector3 position, string name, int count)
    {
        for (int i = 0; i < count; i++)
        {
            SpawnObject spawnObject = Singleton<SpawnManager>.instance.Spawn("Gibs");

            if (spawnObject == null) return;

            tk2dSprite gibsSprite = spawnObject.GetComponent<tk2dSprite>();
            // Sprite names are name plus index, so "hero_gibs" with 5 gives hero_gibs0 to
            // hero_gibs4.
            gibsSprite.SetSprite(name + string.Empty + i);
            spawnObject.transform.position = position;

            spawnObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-90f, 90f),
            UnityEngine.Random.Range(100f, 240f)));
            spawnObject.GetComponent<Rigidbody2D>().rotation = UnityEngine.Random.Range(-32f, 32f);
        }
    }

    private void _PlayerLevelUp()
    {
        // The LevelUp case heals by full max health, which the cap then clamps.
        Healing(player, 0, 0, HealingType.LevelUp);
    }

    public static void PlayerLevelUp()
    {
        instance._PlayerLevelUp();
    }

    public void Knockback(CharacterBehavior chr)
    {
        chr.motor.Knockback(new Vector2(10F, 32F), false);
    }

    public int encounter
    {
        get
        {
            // Picks a random entry of the current map's encounter list; integer Random.Range
            // excludes the length, so every index can come up.
            TiledData tileData = TileMapManager.instance.currentTiledData;
            var encounterList = tileData.properties.encounter_list;
            int index = UnityEngine.Random.Range(0, encounterList.Length);
            return encounterList[index];
        }
    }

    /// <summary>
    /// First the wave data's own field, then a battleField entry for the current map index plus
    /// one, then one for the player's current tile, then the default. -1 marks an entry not keyed
    /// on that value.
    /// </summary>
    string GetBattleField()
    {
        if (battleWave.data.field != string.Empty)
        {
            return battleWave.data.field;
        }

        TileMapCharacterController character = Singleton<PlayerManager>.instance.tileMapPlayer;

        int tileID = character.currentTile;

        int mapID = TileMapManager.instance.currentTileMapIndex + 1;

        var bField = battleData.battleField.Find(f => f.mapID != -1 && f.mapID == mapID);

        if (bField != null)
        {
            return bField.field;
        }

        bField = battleData.battleField.Find(f => f.tileID != -1 && f.tileID == tileID);
		if (bField != null)
		{
			return bField.field;
		}

        return defaultBattleFiedName;
    }

    /// <summary>
    /// Start the battle.
    /// </summary>
    /// <param name="id">Identifier.</param> The battle ID corresponding to BattleData
    /// <param name="level">Level.</param> level of monster
    public void StartBattle(int id, int level)
    {
		// Swapping the id comes first, so battleInfo, data, waves and field all use the
		// encountered id.
		if(id == spiderwebID) id = encounter;
		_isFinishPhase = false;

        battleInfo.battleID = id;

        BattleData.Data d = battleData.GetData(id);

		battleEvents = new List<string>(d.eventType);

		battleWave.Initialize(id, level);

		battleFieldName = GetBattleField();

        battleResult = BattleResult.None;

        isFinishedBattle = false;

        // The fade's callback continues the start in _StartBattleFadeOut; isEnded is cleared right
        // after, so EndBattle is allowed from here on.
        ScreenEffectManager.instance.fade.FadeOut(_StartBattleFadeOut);

        isEnded = false;

        MasterAudio.PlaySound(startSound);

        string music = battleMusic;
        // The wave data's music overrides battleMusic when it is not empty.
        if(battleWave.data.music != string.Empty) music = battleWave.data.music;

        UniMusic.volume = 1f;
        UniMusic.pitch = 1f;
        UniMusic.Play(music);
    }

    /// <summary>
    /// Runs at the dark point of the fade: it shows battle objects and the field, places the
    /// player, and switches camera following to battleCameraPoint only. It starts the tick, then
    /// starts the first wave 0.5 s later by method name, so StartFirstWave must keep its name.
    /// </summary>
    void _StartBattleFadeOut()
    {
        battleEndItemMagnet.isEnabled = false;

        battle.SetActive(true);
		UI.SetActive(true);
        SetBattleField(battleFieldName);

        SetPlayer();

		battleCamera.transform.position = cameraPosition;

		FollowObject[] fos = battleCamera.GetComponents<FollowObject>();

		foreach(FollowObject f in fos)
		{
			if(f.target == battleCameraPoint)
			{
				f.isEnabled = true;
			}
			else
			{
				f.isEnabled = false;
			}
		}

		TimerStart();

        Invoke("StartFirstWave", 0.5f);
    }

    void StartFirstWave()
    {
        StartWave();
        isBattleEnabled = true;

		if(Singleton<ItemManager>.instance.itemInventory.Contains((int)ItemID.lucky_clover))
		{
			// Random.Range(0, 3) gives 0 to 2, so a lucky clover drops 2 to 4 item bags at the
			// player.
			int q = UnityEngine.Random.Range(0, 3) + 2;

			for(int i = 0; i < q; i++)
			{
                DropItemBag(player.transform.position);
			}
		}
    }

    /// <summary>
    /// The final step: only here does the battle count as finished, listeners get battleInfo with
    /// the result, and item end events run.
    /// </summary>
    void EndFade()
    {
        isFinishedBattle = true;
        battleInfo.battleResult = battleResult;
        if (OnEndBattle != null)
        {
            OnEndBattle(battleInfo);
        }

        EndBattleEvent();
    }

    /// <summary>
    /// Despawns every spawned object, hides battle objects, hands the camera back to its other
    /// followers, and calls EndFade once the fade time has passed.
    /// </summary>
    void EndBattleFadeOut()
    {
        Singleton<SpawnManager>.instance.AllDespawn();

        battle.SetActive(false);
        UI.SetActive(false);

		FollowObject[] fos = battleCamera.GetComponents<FollowObject>();

		foreach(FollowObject f in fos)
		{
			if(f.target == battleCameraPoint)
			{
				f.isEnabled = false;
			}
			else
			{
				f.isEnabled = true;
			}
		}

        Invoke("EndFade", ScreenEffectManager.instance.fade.fadeTime);
    }

    public void EndBattle()
    {
        // Returns at once when the battle is already ended, so a second call does nothing.
        if (isEnded) return;
        
        // 전투 승리시 고기 나올 확률
        if (battleResult == BattleResult.Win)
        {
            // A win has a 50% meat drop, plus one more meat if left_earring is held.
            if (UnityEngine.Random.value < 0.5f)
            {
                GetItem(player.transform.position, (int)ItemID.meat, 1, false);
            }
        }

        if (battleResult == BattleResult.Win)
		{
            if (Singleton<ItemManager>.instance.itemInventory.Contains((int)ItemID.left_earring))
            {
                GetItem(player.transform.position, (int)ItemID.meat, 1, false);
            }
		}
        
        Singleton<GameManager>.instance.PlayMusic(Singleton<GameManager>.instance.gameData.playerData.music, true, true);

		Singleton<PlayerManager>.instance.InitializeState();

        // isEnded and isBattleEnabled change at once, which stops Update before the fade finishes.
        ScreenEffectManager.instance.fade.FadeOut(EndBattleFadeOut);
        isEnded = true;
        isBattleEnabled = false;
    }

    public void FinishedWaves()
    {
        // While EndBattle is pending nothing repeats, even though Update calls this every frame
        // once the waves are done.
        if (IsInvoking("EndBattle"))
        {
            return;
        }

		_isFinishPhase = true;

        Win();

        UniMusic.Stop();

        battleEndItemMagnet.isEnabled = true;

        MasterAudio.PlaySound(endSound);
    }

    /// <summary>
    /// Win and Lost keep only the first result and end the battle 3 s later; Run ends it at once.
    /// </summary>
    public void Win()
    {
        if (battleResult != BattleResult.None) return;
        battleResult = BattleResult.Win;

        if (IsInvoking("EndBattle"))
        {
            CancelInvoke("EndBattle");
        }

        Invoke("EndBattle", 3F);
    }

    public void Run()
    {
        if (battleResult != BattleResult.None) return;
        battleResult = BattleResult.Run;

        MasterAudio.PlaySound(runSound);

        EndBattle();
    }

    public void Lost()
    {
        if (battleResult != BattleResult.None) return;
        battleResult = BattleResult.Lost;

        if (IsInvoking("EndBattle"))
        {
            CancelInvoke("EndBattle");
        }

        Invoke("EndBattle", 3F);
    }

	/// <summary>
	/// Carry SetTextPopup's arguments to the _SetTextPopup spawn callback, which receives only the
	/// GameObject.
	/// </summary>
	Vector3 _pos;
	string _text;
	bool _ciriticalText;
	void _SetTextPopup(GameObject obj)
	{
		tk2dTextMesh tm = obj.GetComponent<tk2dTextMesh>();
		obj.transform.position = _pos;
		tm.text = _text;
		
		if(_ciriticalText)
		{
			// Critical popups are 1.5 times larger; others are reset to normal scale.
			tm.transform.localScale = new Vector3(1.5f, 1.5f, 1f);
		}
		else
		{
			tm.transform.localScale = Vector3.one;
		}
	}

    public BattleText SetTextPopup(string text, Vector3 position, bool isCritical)
    {
		_pos = position;
		// The popup is shifted 0.5 toward -z from the given position.
		_pos.z += -0.5f;
		_text = text;
		_ciriticalText = isCritical;
		
		SpawnObject spawnObject = Singleton<SpawnManager>.instance.Spawn("BattleText", _SetTextPopup);

		return spawnObject.GetComponent<BattleText>();
    }

    /// <summary>
    /// Only an exact name match is activated; every other field is hidden, so an unknown name hides
    /// them all.
    /// </summary>
    public void SetBattleField(string name)
    {
        foreach(BattleField f in battleFields)
        {
            if (name == f.name)
            {
                f.gameObject.SetActive(true);
            }
            else
            {
                f.gameObject.SetActive(false);
            }
        }
    }

	/// <summary>
	/// Unlike the instance overload with a range, this one skips spawning enemies, measures from
	/// dropPoint and has no range limit; dead enemies still count.
	/// </summary>
	CharacterBehavior _SearchClosestEnemy(Vector3 position)
	{
		CharacterBehavior found = null;
        float dist = Mathf.Infinity;

		foreach (CharacterBehavior e in enemys)
		{
            if(e.isSpawning) continue;
			float c = Vector3.Distance(e.dropPoint, position);
			if (c < dist){
				found = e;
				dist = c;
			}
		}

		return found;
	}

	public static CharacterBehavior SearchClosestEnemy(Vector3 position)
	{
		return instance._SearchClosestEnemy(position);
	}

	public static CharacterBehavior SearchClosestEnemy()
	{
		return instance._SearchClosestEnemy(Singleton<BattleManager>.instance.player.transform.position);
	}

	/// <summary>
	/// Measures from the player's position to each enemy's dropPoint, skipping spawning enemies.
	/// </summary>
	CharacterBehavior _SearchFarthestEnemy()
	{
		Vector3 position = player.transform.position;
		
		CharacterBehavior found = null;
        float dist = 0f;

		foreach (CharacterBehavior e in enemys)
		{
            if(e.isSpawning) continue;
			float c = Vector3.Distance(e.dropPoint, position);
			if (c > dist)
			{
				found = e;
				dist = c;
			}
		}
		
		return found;
	}

	public static CharacterBehavior SearchFarthestEnemy()
	{
		return instance._SearchFarthestEnemy();
	}

    /// <summary>
    /// Runs the item events for the result, then the battle-end events for every result; None runs
    /// only the end pair.
    /// </summary>
    public static void EndBattleEvent()
    {
        BattleResult r = instance.battleResult;
        
        switch (r) {
        case BattleResult.Win:
            Singleton<ItemManager>.instance.itemInventory.AddItems("add_battle_win", 1);
            Singleton<ItemManager>.instance.itemInventory.RemoveItems("remove_battle_win", 1);
            break;
        case BattleResult.Run:
            Singleton<ItemManager>.instance.itemInventory.AddItems("add_battle_run", 1);
            Singleton<ItemManager>.instance.itemInventory.RemoveItems("remove_battle_run", 1);
            break;
        case BattleResult.Lost:
            Singleton<ItemManager>.instance.itemInventory.AddItems("add_battle_lost", 1);
            Singleton<ItemManager>.instance.itemInventory.RemoveItems("remove_battle_lost", 1);
            break;
        }

        Singleton<ItemManager>.instance.itemInventory.AddItems("add_battle_end", 1);
        Singleton<ItemManager>.instance.itemInventory.RemoveItems("remove_battle_end", 1);
    }
}
