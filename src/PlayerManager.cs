using UnityEngine;
using System;
using System.Linq;
using System.Collections.Generic;

/// <summary>
/// The player's progress and equipment: level and XP, the equipped items and skills, the state
/// built from them, and the player's character in battle, which shares that state.
/// </summary>
public class PlayerManager : Singleton<PlayerManager>
{
	/// <summary>
	/// An equipment slot: its name (a PlayerEquipment slot name such as "Weapon", or a skill slot)
	/// and the tag of the items that fit it.
	/// </summary>
	[Serializable]
	public class EquipmentType
	{
		public string equipmentType;
		public string itemTag;
	}

	/// <summary>
	/// Every slot shown in the equipment menus: first the slots PlayerEquipment names, then the
	/// skill slots, active skills before passive ones.
	/// </summary>
	public EquipmentType[] equipmentType;
	public PlayerEquipment equipment;
	public CharacterState playerState;
	public CharacterStateData stateData;
	public LocationData locationData;
	/// <summary>The row of the character data that a new player starts from.</summary>
	public string defaultStateName = "player";
	/// <summary>Played on the battle player at each level up.</summary>
	public LevelUp levelUpEffect;
	public Color damageTextColor = Color.red;
	public Color healTextColor = Color.green;
	/// <summary>
	/// One object per skill item, named after the item, holding its ActiveSkill or passive skills;
	/// they wait inactive under this manager, and each battle the battle player carries fresh
	/// copies of those equipped, so every battle starts them anew.
	/// </summary>
	public List<GameObject> skillObjects;
	private List<GameObject> battleSkillObjects = new List<GameObject>();

	[SerializeField]
	private UITab _uiPlayerState;

	/// <summary>
	/// Raised after a slot changes: true when an item was put in, false when the slot was emptied.
	/// </summary>
	public event Action<bool> OnEquipment;

	public CharacterState defaultPlayerState
	{
		get { return stateData.GetData(defaultStateName); }
	}

	public static PlayerChacterController playerController
	{
		get { return Singleton<GameManager>.instance.player; }
	}

	public TileMapCharacterController tileMapPlayer
	{
		get { return playerController.controller; }
	}

	public CharacterBehavior battlePlayer
	{
		get { return Singleton<BattleManager>.instance.player; }
	}

	public static UITab uiPlayerSate
	{
		get { return instance._uiPlayerState; }
	}

	public string[] equipmentTypeName
	{
		get { return equipmentType.Where(e => equipment.GetEquipmentsIndex(e.equipmentType) != -1).Select(e => e.equipmentType).ToArray(); }
	}

	public string[] skillEquipmentTypeName
	{
		get { return equipmentType.Where(e => equipment.GetEquipmentsIndex(e.equipmentType) == -1).Select(e => e.equipmentType).ToArray(); }
	}

	/// <summary>
	/// True while the player stands still on the map.
	/// </summary>
	public static bool isStopping
	{
		get { return !instance.tileMapPlayer.isMoving; }
	}

	public static bool isFullHealth
	{
		get { return instance.playerState.health >= instance.playerState.totalMaxHealth; }
	}

	public static int level
	{
		get { return instance.playerState.level; }
	}

	/// <summary>
	/// The level cap: the character data's maxLevel, held to ItemInventory.firstMaxLevel until the
	/// world has been cleared once (item 500).
	/// </summary>
	private static int maxLevel
	{
		get
		{
			int max = instance.playerState.maxLevel;
			if (!Singleton<ItemManager>.instance.itemInventory.Exists(500))
			{
				max = Mathf.Min(max, ItemInventory.firstMaxLevel);
			}
			return max;
		}
	}

	public static bool isMaxLevel
	{
		get { return level >= maxLevel; }
	}

	/// <summary>
	/// XP gathered towards the next level, kept as the "xp" item.
	/// </summary>
	public static int xp
	{
		get { return Singleton<ItemManager>.instance.itemInventory.xp; }
	}

	/// <summary>
	/// XP needed to go from this level to the next.
	/// </summary>
	public static int nextXP
	{
		get { return GameManager.gameSystemData.game.GetXP(level + 1); }
	}

	/// <summary>
	/// Progress to the next level, 0 to 1.
	/// </summary>
	public static float nextXPValue
	{
		get
		{
			int next = nextXP;
			if (next <= 0)
			{
				return 1f;
			}
			return Mathf.Clamp01((float)xp / next);
		}
	}

	void Start()
	{
		// Every slot starts empty, at the sizes set on the equipment; a loaded save replaces the
		// lists.
		equipment.Initialize();
	}

	/// <summary>
	/// Rebuilds the player's state: empties slots whose item is no longer carried, then applies the
	/// level, the equipped items' stats and the effect totals.
	/// </summary>
	public void InitializeState()
	{
		equipment.Update();

		// The base for the per-level gains, kept from the character data's row.
		if (playerState.defaultState == null && defaultPlayerState != null)
		{
			playerState.defaultState = new CharacterState();
			playerState.defaultState.Set(defaultPlayerState);
		}
		playerState.SetLevel(GameManager.gameSystemData.playerStateRate);

		// The weapon's stats are the battle player's weapon state (SetBattlePlayer), which a hit adds
		// to this state, so they are left out here, also when the weapon is held in a skill slot.
		playerState.SetEquipment();
		foreach (int id in equipment.equipmentList.Concat(equipment.skillList).Where(id => id != equipment.weapon))
		{
			CharacterState itemState = GetEquipmentState(id);
			if (itemState != null)
			{
				playerState.equipment.Add(itemState);
			}
		}

		// The effect lists are made once; effects running in battle are kept.
		if (playerState.effect == null)
		{
			playerState.ResetEffect();
		}
		playerState.SetTotalEffect();
		playerState.SetHealth();
	}

	/// <summary>
	/// Puts the item into the named slot, or empties it for -1.
	/// </summary>
	public void Equipment(string type, int itemID)
	{
		int index = equipment.GetEquipmentsIndex(type);
		if (index != -1)
		{
			equipment.equipments[index] = itemID;
		}
		else
		{
			int skillIndex = Array.IndexOf(skillEquipmentTypeName, type);
			if (skillIndex == -1)
			{
				return;
			}
			if (skillIndex < equipment.activeSkills.Count)
			{
				equipment.activeSkills[skillIndex] = itemID;
			}
			else
			{
				equipment.passiveSkills[skillIndex - equipment.activeSkills.Count] = itemID;
			}
		}

		InitializeState();
		if (OnEquipment != null)
		{
			OnEquipment(itemID != -1);
		}
	}

	/// <summary>
	/// Readies the battle player from the equipment: it takes on the player's state (rebuilt from
	/// the current level and equipment, so damage and healing in battle are kept), the weapon's
	/// stats and the equipment's sprites, and carries the equipped skills' objects. Its active
	/// skills are the skill slots in order.
	/// </summary>
	public void SetBattlePlayer()
	{
		InitializeState();
		CharacterBehavior player = battlePlayer;
		player.state = playerState;

		// A copy of the weapon's data, which skills may change for the battle (the whip makes the
		// weapon a fist's).
		player.weapon = new CharacterState();
		if (GetEquipmentState(equipment.weapon) != null)
		{
			player.weapon.Set(GetEquipmentState(equipment.weapon));
		}
		player.battleWeapon.attackType = player.weapon.attackType;
		player.characterSprite.weaponSprite = GetEquipmentSprite(equipment.weapon);
		player.characterSprite.shieldSprite = GetEquipmentSprite(equipment.offhand);
		player.characterSprite.helmSprite = GetEquipmentSprite(equipment.head);
		player.characterSprite.armorSprite = GetEquipmentSprite(equipment.chest);
		player.characterSprite.bootsSprite = GetEquipmentSprite(equipment.feet);
		player.characterSprite.SetSprite();

		// The skill items' objects, and the weapon's when it carries one (the flail; the weapons
		// whose special is used by a button are also put in a skill slot).
		List<string> equipped = equipment.skillList.Concat(new[] { equipment.weapon }).Where(id => id != -1).Select(id => GetItemName(id)).ToList();
		// The last battle's copies leave the player at once and are destroyed.
		foreach (GameObject old in battleSkillObjects)
		{
			old.transform.SetParent(transform, false);
			Destroy(old);
		}
		battleSkillObjects = skillObjects.Where(o => equipped.Contains(o.name)).Select(o =>
		{
			GameObject copy = Instantiate(o);
			copy.name = o.name;
			copy.transform.SetParent(player.transform, false);
			// The skills know their owner before they wake, as when the player itself is enabled.
			foreach (Skill skill in copy.GetComponentsInChildren<Skill>(true))
			{
				skill.characterBehavior = player;
			}
			copy.SetActive(true);
			return copy;
		}).ToList();

		// Kept in slot order, an empty slot as null, so that the Skill1..Skill3 buttons, which
		// check the slot, use the skill in it.
		player.activeSkills = equipment.activeSkills
			.Select(id => battleSkillObjects.Find(o => id != -1 && o.name == GetItemName(id)))
			.Select(o => o == null ? null : o.GetComponent<ActiveSkill>())
			.ToList();
	}

	private string GetItemName(int itemID)
	{
		Item item = Singleton<ItemManager>.instance.GetItem(itemID);
		return item == null ? string.Empty : item.name;
	}

	/// <summary>
	/// The stats of the item in a slot; null for an empty slot or an item without stats.
	/// </summary>
	private CharacterState GetEquipmentState(int itemID)
	{
		if (itemID == -1)
		{
			return null;
		}
		return stateData.GetEquipmentData(GetItemName(itemID));
	}

	/// <summary>
	/// The sprite the item in a slot shows on the battle player; empty when there is none.
	/// </summary>
	private string GetEquipmentSprite(int itemID)
	{
		CharacterState state = GetEquipmentState(itemID);
		return state == null ? string.Empty : state.sprite;
	}

	/// <summary>
	/// The player fell in battle: health is gone and the battle's effects on the player end.
	/// </summary>
	public void Dead()
	{
		playerState.health = 0;
		playerState.ResetEffect();
	}

	/// <summary>
	/// Heals the player by a share of max health (1 is a full heal); returns the amount healed.
	/// </summary>
	public static int Healing(float value, BattleManager.HealingType type)
	{
		return BattleManager.Healing(instance.battlePlayer, value, 0f, type);
	}

	/// <summary>
	/// Damages the player by intValue plus a share floatValue of max health.
	/// </summary>
	public static void Damage(int intValue, float floatValue, BattleManager.DamageType damageType)
	{
		BattleManager.Damage(instance.battlePlayer, intValue, floatValue, damageType);
	}

	/// <summary>
	/// Adds XP and levels up as many times as it reaches; at the level cap XP stays at 0.
	/// </summary>
	public static void AddXP(int value)
	{
		ItemInventory itemInventory = Singleton<ItemManager>.instance.itemInventory;
		if (isMaxLevel)
		{
			itemInventory.xp = 0;
			return;
		}

		itemInventory.xp = xp + value;
		int levels = 0;
		while (!isMaxLevel && nextXP > 0 && xp >= nextXP)
		{
			itemInventory.xp = xp - nextXP;
			instance.playerState.level++;
			levels++;
		}
		if (isMaxLevel)
		{
			itemInventory.xp = 0;
		}

		if (levels > 0)
		{
			instance.LevelUp();
		}
	}

	/// <summary>
	/// Adds (or with a negative value takes away) XP; XP taken never goes below 0 and takes no
	/// levels away.
	/// </summary>
	public void ChangeXP(int value)
	{
		if (value >= 0)
		{
			AddXP(value);
			return;
		}
		Singleton<ItemManager>.instance.itemInventory.xp = Mathf.Max(0, xp + value);
	}

	/// <summary>
	/// Raises or lowers the level by value, between 1 and the level cap.
	/// </summary>
	public void ChangeLevel(int value)
	{
		int before = playerState.level;
		playerState.level = Mathf.Clamp(before + value, 1, Mathf.Max(1, maxLevel));
		if (playerState.level > before)
		{
			LevelUp();
		}
		else
		{
			InitializeState();
		}
	}

	/// <summary>
	/// The new level's stats apply and the player is healed to full.
	/// </summary>
	private void LevelUp()
	{
		InitializeState();
		BattleManager.Healing(battlePlayer, 0, 0f, BattleManager.HealingType.LevelUp);
		if (levelUpEffect != null && levelUpEffect.gameObject.activeInHierarchy)
		{
			levelUpEffect.StartLevelUp();
		}
	}

	/// <summary>
	/// Damage taken by the player, shown over the battle player; nothing outside battle.
	/// </summary>
	public static BattleText SetPlayerDamageTextPopup(string text, bool isCritical)
	{
		return instance.SetPlayerTextPopup(text, isCritical, instance.damageTextColor);
	}

	public static BattleText SetPlayerHealTextPopup(string text)
	{
		return instance.SetPlayerTextPopup(text, false, instance.healTextColor);
	}

	private BattleText SetPlayerTextPopup(string text, bool isCritical, Color color)
	{
		BattleManager battleManager = Singleton<BattleManager>.instance;
		if (battleManager.isEnded)
		{
			return null;
		}
		BattleText battleText = battleManager.SetTextPopup(text, battlePlayer.dropPoint, isCritical);
		battleText.fromColor = color;
		battleText.toColor = new Color(color.r, color.g, color.b, 0f);
		return battleText;
	}
}
