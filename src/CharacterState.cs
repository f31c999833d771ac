/*
 * Keeps one set of character stats and reuses the same type for a character's base values, its
 * equipment bonus, individual effects, the summed effects and a per-level bonus. Most total*
 * getters read the base field and add the same field of equipment, totalEffect and levelEffect,
 * skipping any that is null, so the results are only as current as those three states. ResetEffect
 * creates the effect lists and zeroed sums, and SetTotalEffect rebuilds totalEffect by SetZero
 * followed by Add over the effect list. SetLevel rebuilds levelEffect from defaultState and a
 * rate, and SetEquipment installs an empty equipment state. Set copies another state's fields, Add
 * accumulates them, and the ToText* methods format nonzero values as localized text lines.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.Linq;

/// <summary>
/// Public fields are serialized with the object, including the nested equipment state. The
/// [NonSerialized] effect lists, sums, levelEffect and defaultState are not restored from saved
/// data, so they must be rebuilt with ResetEffect, SetTotalEffect and SetLevel before the total
/// getters reflect effects or levels. While those references are null, the getters leave them out.
/// </summary>
[Serializable]
public class CharacterState {
	/// ID
	public int id;
	///sprite
	public string sprite;
	/// 名前
	public string name = string.Empty;
	/// ノックバック力
	public Vector2 knockbackPower = Vector2.zero;
	/// スケール
	public float scale = 1;

	/// レベル
	public int level;
	/// 最大レベル
	public int maxLevel;
	/// 戦闘力
	public int waveLevel;
	/// 戦略評価
	public int battleLevel;
	/// HP
	public int health;
	/// 最大HP
	public int maxHealth;
	/// 最大HPの上昇率
	public float healthBonus;

	/// 最小ダメージ
	public int minDamage;
	/// 最大ダメージ
	public int maxDamage;

	/// 抜刀ダメージだお
	public float backstabDamageBonus;

	/// 多重攻撃確率
	public float multiAttackChance;
	/// クリティカルヒット確率
	public float criticalHitChance;
	/// クリティカルヒット確率だお
	public float criticalHitChanceBonus;
	/// クリティカルヒットダメージ
	public float criticalHitDamage;

	/// 空中の敵にクリティカルヒットを受ける確率増加
	public float airborneCriticalChance;
	/// ダメージを受けているキャラクターにクリティカルヒットを受ける確率増加
	public float burningCriticalChance;
	/// 背後から攻撃を受けるとクリティカルヒットを受ける確率増加
	public float backstabCriticalChance;
	/// 投擲武器を装備時クリティカルヒットを受ける確率増加
	public float throwingWeaponCriticalChance;

	/// killしたらこの確率でこの値以下のHPを持つ敵を即死させる
	public float instantlySlayChance;
	/// instantlySlay
	public float instantlySlayHealth;
	/// instantlySlayのlevelのしきい値
	public int instantlySlayLevel;

	/// 毎秒回復
	public int lifePerSecond;
	/// 攻撃毎回復
	public int lifePerHit;
	/// 敵を倒すと回復
	public int lifePerKill;
	/// ライフスティール(与えたダメージの%回復)
	public float lifeSteal;
	/// ライフスティールへのレジスト
	public float lifeStealResist;

	/// health globeの回復倍率
	public float healthGlobeHealingBonus;
	/// 回復倍率
	public float healingBonus;
	/// 回復(skillで使用中)
	public float healing;

	/// ブロック確率
	public float blockChance;
	/// ブロック時反射ダメージ
	public float blockReflection;

	/// ブロックrate
	public float blockRate;
	/// ブロック数
	public int blockAmout;

	/// 回避確率
	public float dodgeChance;
	/// 被ダメージ時反射ダメージ
	public float damageReflection;

	/// 移動スピード
	public float movementSpeed;
	/// 移動スピード上昇
	public float movementSpeedBonus;
	/// ジャンプ力
	public float jumpPower;
	/// 3段目以降のジャンプ回数
	public int extraJump;
	/// ジャンプ力上昇
	public float jumpPowerBonus;
	/// 踏みつけ回数
	public int trampleCount;
	/// <summary>
	/// Like trampleCount, this count is summed by totalHeadbuttCount through the nested totals of
	/// the sub-states, cleared by SetZero, copied by Set and added by Add. ToTextMovements and
	/// ToText pass it to the formatter with the percentage flag set.
	/// </summary>
	public int headbuttCount;
	/// 空中をその場で制止時間
	public float glide;
	/// 跳躍力
	public float movementPower;

	/// 移動で増える割合
	public float movementPowerRate;
	/// 移動でダメージが増える割合
	public float movementPowerDamageBonue;
	/// 移動でスピードが増える割合
	public float movementPowerSpeedBonue;

	/// 咆哮へのレジスト
	public float fearResist;

	/// 鈍足
	public float slow;
	/// 鈍足へのレジスト
	public float slowResist;

	/// スタン確率
	public float stunChance;
	/// スタンへのレジスト
	public float stunResist;

	/// ノックバック力上昇
	public float knockbackPowerBonus;
	/// ノックバックへのレジスト
	public float knockbackResist;
	/// 攻撃でのノックバックへのレジスト
	public float hitbackResist;
	/// 物質を引き寄せる力
	public float pullPower;
	/// 物質に引き寄せられる力へのレジスト
	public float pullResist;

	/// 金の入手量
	public float goldFind;
	/// グローブの入手量
	public float globeFind;
	/// アイテムの入手量
	public float itemFind;
	/// アイテムを引き寄せる範囲
	public float itemMagnetRadius;
	/// アイテムを引き寄せる力
	public float itemMagnetPower;

	/// ダメージ増加
	public float damageBonus;
	/// ダメージ軽減
	public float damageResist;

	/// 近接ダメージ増加
	public float meleeDamageBonus;
	/// 近接ダメージ軽減
	public float meleeResist;

	/// 遠距離ダメージ増加
	public float projectileDamageBonus;
	/// 遠距離ダメージ軽減
	public float projectileResist;

	/// 爆発ダメージ増加
	public float explosionDamageBonus;
	/// 爆発ダメージ軽減
	public float explosionResist;
	/// 爆発範囲
	public float explosionRadius;

	/// DOTダメージ増加
	public float damageOverTimeDamageBonus;
	/// DOTダメージ軽減
	public float damageOverTimeResist;

	/// 物理ダメージ増加
	public float physicalDamageBonus;
	/// 物理ダメージ軽減
	public float physicalResist;
	/// 魔法ダメージ増加
	public float magicDamageBonus;
	/// 魔法ダメージ軽減
	public float magicResist;
	/// 毒ダメージ増加
	public float poisonDamageBonus;
	/// 毒ダメージ軽減
	public float poisonResist;
	/// 炎属性ダメージ増加
	public float fireDamageBonus;
	/// 炎属性ダメージ軽減
	public float fireResist;
	/// 冷気属性ダメージ増加
	public float iceDamageBonus;
	/// 冷気属性ダメージ軽減
	public float iceResist;
	/// 雷属性ダメージ増加
	public float lightningDamageBonus;
	/// 雷属性ダメージ軽減
	public float lightningResist;
	/// チャンピオンダメージ増加
	public float championDamageBonus;
	/// チャンピオンダメージ軽減
	public float championDamageResist;

	/// 剣属性ダメージ増加
	public float swordDamageBonus;
	/// 斧属性ダメージ増加
	public float axeDamageBonus;
	/// 刺突属性ダメージ増加
	public float piercingDamageBonus;
	/// 槍属性ダメージ増加
	public float spearDamageBonus;
	/// 素手属性ダメージ増加
	public float fistDamageBonus;

	/// 跳躍時ダメージ増加
	public float airDamageBonus;
	/// DOT属性ダメージ増加
	public float dotDamageBonus;

	/// ダメージ無視
	public float ignoreResist;

	/// アイテム効果増加
	public float itemEffectBonus;
	/// アーティファクト効果増加
	public float artifactEffectBonus;

	/// 投擲武器ダメージ増加
	public float throwingWeaponDamageBonus;
	/// スキルダメージ増加
	public float skillDamageBonus;
	/// 爆弾ダメージ増加
	public float bombDamageBonus;

	/// procレート上昇
	public float procRateBonus;

	/// スキルクールダウン減少
	public float cooldownReduction;
	/// スキルクールダウンスピード
	public float cooldownSpeed;

	/// 戦闘モードでの経験値入手量
	public float battleXPBonus;
	/// 経験値入手量
	public float xpBonus;

	/// 復活確率
	public float reviveChance;
	/// 復活時HP割合
	public float reviveHealth;

	/// 浮遊
	public bool fly;

	/// skill proc係数
	public float procCoefficient;

	/// 属性
	public BattleManager.Element element;
	/// <summary>
	/// Set copies it and SetZero resets it to BattleManager.AttackType.Other, but Add leaves it
	/// alone. A summed state such as totalEffect therefore keeps the value SetZero gave it, not the
	/// types of the effects added into it.
	/// </summary>
	public BattleManager.AttackType attackType;

	/// アイテム
	public bool item;
	/// アーティファクト
	public bool artifact;

	/// 投擲武器
	public bool throwingWeapon;
	/// スキル
	public bool skill;
	/// 爆弾
	public bool bomb;

	/// ボス
	public bool boss;
	/// 爆発
	public bool explosion;
	/// dot(Damage Over Time)
	public bool dot;
	/// 攻撃後、Delay秒経過でブロックなどの挙動が入る
	/// Delayが存在する攻撃は止まっている敵に攻撃O.K.
	public float delay;

	/// Groundスキル
	public bool groundAttack;
	/// Fear
	public bool fear;
	/// Stun
	public bool stun;
	/// Champion
	public bool champion;
	/// Minion
	public bool minion;

	/// 透過アイコン化
	public bool transparent;

	/// 効果持続時間
	public float time;
	/// 効果スタック
	public int stack;
	/// スキルcooldown
	public float cooldown;

	/// モブが画面外から出現するかどうか
	public bool outside;
	/// モブの天井通過
	public bool ingnoreCeiling;

	/// ドロップポイント
	public bool dropPoint;

	/// 元の値変更を変更しきらない為に参照を無くす
	[NonSerialized] public List<CharacterState> effect;
	/// <summary>
	/// Sum of the effect list, rebuilt in place by SetTotalEffect; the total getters add it when
	/// non-null. It has no initializer, so it is null on a new state until ResetEffect creates it,
	/// and SetTotalEffect leaves it alone while it is null.
	/// </summary>
	[NonSerialized] public CharacterState totalEffect;
	/// <summary>
	/// Separate effect list whose sum goes to totalMeleeEffect instead of totalEffect.
	/// SetTotalMeleeEffect and GetTotalMeleeEffect iterate it, so it must be non-null before those
	/// run.
	/// </summary>
	[NonSerialized] public List<CharacterState> meleeEffect;
	/// <summary>
	/// Sum of meleeEffect, rebuilt by SetTotalMeleeEffect. None of the total getters in this class
	/// add it, so melee effects do not change their results.
	/// </summary>
	[NonSerialized] public CharacterState totalMeleeEffect;
	/// <summary>
	/// Per-level bonus rebuilt by SetLevel. The total getters add it like equipment, so level
	/// growth shows up in totalMaxHealth, totalDamageBonus, totalMeleeDamageBonus,
	/// totalSkillDamageBonus, totalXP and totalGold.
	/// </summary>
	[NonSerialized] public CharacterState levelEffect;
	/// <summary>
	/// Reference state whose maxHealth SetLevel multiplies by the growth rate, so it must be
	/// assigned before SetLevel runs with a level above 1. Reading it instead of maxHealth keeps
	/// each growth step the same size, even after Set or Add have changed the current values.
	/// </summary>
	[NonSerialized] public CharacterState defaultState;

	/// 入手ゴールド
	public int gold;
	/// 入手xp
	public int xp;
	/// <summary>
	/// Serialized, unlike the effect states, so equipment bonuses travel with the object. The total
	/// getters add its fields when it is non-null, and SetEquipment replaces it with an empty
	/// state.
	/// </summary>
	public CharacterState equipment;

	public int weaponType;
	/// <summary>
	/// Add appends to this list with AddRange, so it must be non-null on any state that receives
	/// tagged states. SetZero, and therefore the sums made by ResetEffect, and the new states built
	/// by GetTotalEffect all get an empty list first. ContainsTag treats a null list and an empty
	/// one alike.
	/// </summary>
	public List<string> tags;
	public string[] activeSkills;
	public string[] passiveSkills;

	/// 合計のmaxHealth
	public int totalMaxHealth {
		// Adds the flat maxHealth of the base, equipment, totalEffect and levelEffect, skipping
		// null ones, before any percentage is applied. The health bonus therefore also scales the
		// health that comes from equipment and level.
		get {
			int value = maxHealth;
			if (equipment != null) {
				value += equipment.maxHealth;
			}
			if (totalEffect != null) {
				value += totalEffect.maxHealth;
			}
			if (levelEffect != null) {
				value += levelEffect.maxHealth;
			}

			// The percentage part is rounded up on its own and then added. Example: flat 150 with
			// totalHealthBonus 0.1 gives CeilToInt(15.0) = 15, for 165. With 0.05 it gives
			// ceil(7.5) = 8, for 158. A negative bonus rounds toward zero: -0.05 gives ceil(-7.5)
			// = -7, for 143.
			int levelBonus = Mathf.CeilToInt(value * totalHealthBonus);
			return value + levelBonus;
		}
	}

	/// <summary>
	/// Clamps current health down to the derived maximum after equipment, effects or level change.
	/// It never raises health, so a higher maximum leaves the character below full. Each call
	/// recomputes totalMaxHealth from the current sources.
	/// </summary>
	public void SetHealth() {
		var max = totalMaxHealth;
		if (health > max) {
			health = max;
		}
	}

	/// HPの割合
	public float healthValue {
		// Ratio of current health to totalMaxHealth in float, e.g. 40 of 160 gives 0.25. A maximum
		// of zero gives NaN for zero health or positive infinity otherwise, with no exception.
		// Health above the maximum gives more than 1 unless SetHealth ran first.
		get {
			return (float)health / (float)totalMaxHealth;
		}
	}


	/// 合計のhealthBonus
	public float totalHealthBonus {
		// Plain sum of fractional bonuses with no clamp. Base 0.1, equipment 0.2 and an effect of
		// -0.05 give 0.25, which totalMaxHealth reads as 25% more health. ToTextLife shows it with
		// the P format.
		get {
			float value = healthBonus;
			if (equipment != null) {
				value += equipment.healthBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.healthBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.healthBonus;
			}
			return value;
		}
	}

	/// 合計のminDamage
	public int totalMinDamage {
		// Integer sum of the four sources. The damage lines in ToTextOffense and ToText print the
		// raw minDamage and maxDamage fields instead. This getter and totalMaxDamage are summed
		// independently, so nothing here keeps the minimum at or below the maximum.
		get {
			int value = minDamage;
			if (equipment != null) {
				value += equipment.minDamage;
			}
			if (totalEffect != null) {
				value += totalEffect.minDamage;
			}
			if (levelEffect != null) {
				value += levelEffect.minDamage;
			}
			return value;
		}
	}

	/// 合計のmaxDamage
	public int totalMaxDamage {
		// Same four-way integer sum as totalMinDamage. In C#'s default unchecked context, int
		// addition wraps on overflow instead of throwing.
		get {
			int value = maxDamage;
			if (equipment != null) {
				value += equipment.maxDamage;
			}
			if (totalEffect != null) {
				value += totalEffect.maxDamage;
			}
			if (levelEffect != null) {
				value += levelEffect.maxDamage;
			}
			return value;
		}
	}

	/// 合計のbackstabDamageBonus
	public float totalBackstabDamageBonus {
		// Like the other float totals below, this is recomputed on every read, so a change to the
		// base field, equipment or levelEffect shows up at once. A change in the effect list shows
		// up only after SetTotalEffect refreshes totalEffect.
		get {
			float value = backstabDamageBonus;
			if (equipment != null) {
				value += equipment.backstabDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.backstabDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.backstabDamageBonus;
			}
			return value;
		}
	}

	/// 合計のmultiAttackChance
	public float totalMultiAttackChance {
		// Chances are added, not combined as probabilities. 0.3 from the base and 0.3 from
		// equipment read 0.6, and nothing here caps the sum at 1.
		get {
			float value = multiAttackChance;
			if (equipment != null) {
				value += equipment.multiAttackChance;
			}
			if (totalEffect != null) {
				value += totalEffect.multiAttackChance;
			}
			if (levelEffect != null) {
				value += levelEffect.multiAttackChance;
			}
			return value;
		}
	}

	/// 合計のcriticalHitChance
	public float totalCriticalHitChance {
		// Summed independently of the situational crit chances below. ToTextOffense formats it as
		// a percentage, so 0.05 base plus 0.1 from equipment shows as +15.00% in the culture's
		// percent layout.
		get {
			float value = criticalHitChance;
			if (equipment != null) {
				value += equipment.criticalHitChance;
			}
			if (totalEffect != null) {
				value += totalEffect.criticalHitChance;
			}
			if (levelEffect != null) {
				value += levelEffect.criticalHitChance;
			}
			return value;
		}
	}

	/// 合計のcriticalHitChanceBonus
	public float totalCriticalHitChanceBonus {
		// Kept apart from totalCriticalHitChance: neither getter reads the other, and this class
		// never combines them.
		get {
			float value = criticalHitChanceBonus;
			if (equipment != null) {
				value += equipment.criticalHitChanceBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.criticalHitChanceBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.criticalHitChanceBonus;
			}
			return value;
		}
	}

	/// 合計のcriticalHitDamage
	public float totalCriticalHitDamage {
		// A fractional value like the chances. A total of 0.5 from any mix of sources is shown as
		// +50.00% by ToTextOffense.
		get {
			float value = criticalHitDamage;
			if (equipment != null) {
				value += equipment.criticalHitDamage;
			}
			if (totalEffect != null) {
				value += totalEffect.criticalHitDamage;
			}
			if (levelEffect != null) {
				value += levelEffect.criticalHitDamage;
			}
			return value;
		}
	}

	/// 合計のairborneCriticalChance
	public float totalAirborneCriticalChance {
		// The airborne, burning, backstab and throwing-weapon crit totals are separate sums. This
		// class never adds them to totalCriticalHitChance, and ToTextOffense lists each on its own
		// line.
		get {
			float value = airborneCriticalChance;
			if (equipment != null) {
				value += equipment.airborneCriticalChance;
			}
			if (totalEffect != null) {
				value += totalEffect.airborneCriticalChance;
			}
			if (levelEffect != null) {
				value += levelEffect.airborneCriticalChance;
			}
			return value;
		}
	}

	/// 合計のburningCriticalChance
	public float totalBurningCriticalChance {
		get {
			float value = burningCriticalChance;
			if (equipment != null) {
				value += equipment.burningCriticalChance;
			}
			if (totalEffect != null) {
				value += totalEffect.burningCriticalChance;
			}
			if (levelEffect != null) {
				value += levelEffect.burningCriticalChance;
			}
			return value;
		}
	}

	/// 合計のbackstabCriticalChance
	public float totalBackstabCriticalChance {
		get {
			float value = backstabCriticalChance;
			if (equipment != null) {
				value += equipment.backstabCriticalChance;
			}
			if (totalEffect != null) {
				value += totalEffect.backstabCriticalChance;
			}
			if (levelEffect != null) {
				value += levelEffect.backstabCriticalChance;
			}
			return value;
		}
	}

	/// 合計のthrowingWeaponCriticalChance
	public float totalThrowingWeaponCriticalChance {
		get {
			float value = throwingWeaponCriticalChance;
			if (equipment != null) {
				value += equipment.throwingWeaponCriticalChance;
			}
			if (totalEffect != null) {
				value += totalEffect.throwingWeaponCriticalChance;
			}
			if (levelEffect != null) {
				value += levelEffect.throwingWeaponCriticalChance;
			}
			return value;
		}
	}

	/// 合計のtotalInstantlySlayChance
	public float totalInstantlySlayChance {
		// Summed like the other chances, with no cap. It sits beside totalInstantlySlayHealth and
		// totalInstantlySlayLevel, which are summed the same way but separately.
		get {
			float value = instantlySlayChance;
			if (equipment != null) {
				value += equipment.instantlySlayChance;
			}
			if (totalEffect != null) {
				value += totalEffect.instantlySlayChance;
			}
			if (levelEffect != null) {
				value += levelEffect.instantlySlayChance;
			}
			return value;
		}
	}

	/// 合計のtotalInstantlySlayHealth
	public float totalInstantlySlayHealth {
		// A float total, even though the health fields in this class are ints. It adds across
		// sources, so 20 from equipment and 10 from an effect raise it by 30 over the base.
		get {
			float value = instantlySlayHealth;
			if (equipment != null) {
				value += equipment.instantlySlayHealth;
			}
			if (totalEffect != null) {
				value += totalEffect.instantlySlayHealth;
			}
			if (levelEffect != null) {
				value += levelEffect.instantlySlayHealth;
			}
			return value;
		}
	}

	/// 合計のtotalInstantlySlayLevel
	public int totalInstantlySlayLevel {
		// Integer sum of the level thresholds: base 0, equipment 2 and an effect of 1 give 3.
		get {
			int value = instantlySlayLevel;
			if (equipment != null) {
				value += equipment.instantlySlayLevel;
			}
			if (totalEffect != null) {
				value += totalEffect.instantlySlayLevel;
			}
			if (levelEffect != null) {
				value += levelEffect.instantlySlayLevel;
			}
			return value;
		}
	}

	/// 合計のlifePerSecond
	public int totalLifePerSecond {
		// Integer total. ToTextLife shows it without the percent format, so 3 reads +3, and a
		// negative total keeps its own minus sign.
		get {
			int value = lifePerSecond;
			if (equipment != null) {
				value += equipment.lifePerSecond;
			}
			if (totalEffect != null) {
				value += totalEffect.lifePerSecond;
			}
			if (levelEffect != null) {
				value += levelEffect.lifePerSecond;
			}
			return value;
		}
	}

	/// 合計のlifePerHit
	public int totalLifePerHit {
		// lifePerSecond, lifePerHit and lifePerKill are independent integer totals; none is
		// derived from the others.
		get {
			int value = lifePerHit;
			if (equipment != null) {
				value += equipment.lifePerHit;
			}
			if (totalEffect != null) {
				value += totalEffect.lifePerHit;
			}
			if (levelEffect != null) {
				value += levelEffect.lifePerHit;
			}
			return value;
		}
	}

	/// 合計のlifePerKill
	public int totalLifePerKill {
		get {
			int value = lifePerKill;
			if (equipment != null) {
				value += equipment.lifePerKill;
			}
			if (totalEffect != null) {
				value += totalEffect.lifePerKill;
			}
			if (levelEffect != null) {
				value += levelEffect.lifePerKill;
			}
			return value;
		}
	}

	/// 合計のlifeSteal
	public float totalLifeSteal {
		// Summed uncapped: 0.05 plus 0.05 is 0.1, shown as +10.00% in ToTextLife.
		get {
			float value = lifeSteal;
			if (equipment != null) {
				value += equipment.lifeSteal;
			}
			if (totalEffect != null) {
				value += totalEffect.lifeSteal;
			}
			if (levelEffect != null) {
				value += levelEffect.lifeSteal;
			}
			return value;
		}
	}

	/// 合計のlifeStealResist
	public float totalLifeStealResist {
		// The steal total and this resistance are separate sums; this class never subtracts one
		// from the other.
		get {
			float value = lifeStealResist;
			if (equipment != null) {
				value += equipment.lifeStealResist;
			}
			if (totalEffect != null) {
				value += totalEffect.lifeStealResist;
			}
			if (levelEffect != null) {
				value += levelEffect.lifeStealResist;
			}
			return value;
		}
	}

	/// 合計のhealthGlobeHealingBonus
	public float totalHealthGlobeHealingBonus {
		// Kept apart from totalHealingBonus. The two are separate lines in ToTextLife, and neither
		// includes the other.
		get {
			float value = healthGlobeHealingBonus;
			if (equipment != null) {
				value += equipment.healthGlobeHealingBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.healthGlobeHealingBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.healthGlobeHealingBonus;
			}
			return value;
		}
	}

	/// 合計のhealingBonus
	public float totalHealingBonus {
		get {
			float value = healingBonus;
			if (equipment != null) {
				value += equipment.healingBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.healingBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.healingBonus;
			}
			return value;
		}
	}

	/// 合計のblockChance
	public float totalBlockChance {
		// Block and dodge chance totals are added across sources without clamping, so two sources
		// of 0.6 read 1.2.
		get {
			float value = blockChance;
			if (equipment != null) {
				value += equipment.blockChance;
			}
			if (totalEffect != null) {
				value += totalEffect.blockChance;
			}
			if (levelEffect != null) {
				value += levelEffect.blockChance;
			}
			return value;
		}
	}

	/// 合計のblockReflection
	public float totalBlockReflection {
		get {
			float value = blockReflection;
			if (equipment != null) {
				value += equipment.blockReflection;
			}
			if (totalEffect != null) {
				value += totalEffect.blockReflection;
			}
			if (levelEffect != null) {
				value += levelEffect.blockReflection;
			}
			return value;
		}
	}

	/// 合計のblockRate
	public float totalBlockRate {
		get {
			float value = blockRate;
			if (equipment != null) {
				value += equipment.blockRate;
			}
			if (totalEffect != null) {
				value += totalEffect.blockRate;
			}
			if (levelEffect != null) {
				value += levelEffect.blockRate;
			}
			return value;
		}
	}

	/// 合計のblockAmout
	public int totalBlockAmout {
		// Integer count. ToTextDefence passes it to the float formatter without the percent flag,
		// so 2 reads +2.
		get {
			int value = blockAmout;
			if (equipment != null) {
				value += equipment.blockAmout;
			}
			if (totalEffect != null) {
				value += totalEffect.blockAmout;
			}
			if (levelEffect != null) {
				value += levelEffect.blockAmout;
			}
			return value;
		}
	}

	/// 合計のdodgeChance
	public float totalDodgeChance {
		get {
			float value = dodgeChance;
			if (equipment != null) {
				value += equipment.dodgeChance;
			}
			if (totalEffect != null) {
				value += totalEffect.dodgeChance;
			}
			if (levelEffect != null) {
				value += levelEffect.dodgeChance;
			}
			return value;
		}
	}

	/// 合計のdamageReflection
	public float totalDamageReflection {
		get {
			float value = damageReflection;
			if (equipment != null) {
				value += equipment.damageReflection;
			}
			if (totalEffect != null) {
				value += totalEffect.damageReflection;
			}
			if (levelEffect != null) {
				value += levelEffect.damageReflection;
			}
			return value;
		}
	}

	/// 合計のmovementSpeed
	public float totalMovementSpeed {
		// Flat speed, which ToTextMovements prints as a plain number. totalMovementSpeedBonus is a
		// separate fraction shown as a percentage, and this class never multiplies one by the
		// other.
		get {
			float value = movementSpeed;
			if (equipment != null) {
				value += equipment.movementSpeed;
			}
			if (totalEffect != null) {
				value += totalEffect.movementSpeed;
			}
			if (levelEffect != null) {
				value += levelEffect.movementSpeed;
			}
			return value;
		}
	}

	/// 合計のmovementSpeedBonus
	public float totalMovementSpeedBonus {
		get {
			float value = movementSpeedBonus;
			if (equipment != null) {
				value += equipment.movementSpeedBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.movementSpeedBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.movementSpeedBonus;
			}
			return value;
		}
	}

	/// 合計のjumpPower
	public float totalJumpPower {
		// Flat jump power and jumpPowerBonus are separate totals, like the speed pair above.
		get {
			float value = jumpPower;
			if (equipment != null) {
				value += equipment.jumpPower;
			}
			if (totalEffect != null) {
				value += totalEffect.jumpPower;
			}
			if (levelEffect != null) {
				value += levelEffect.jumpPower;
			}
			return value;
		}
	}

	/// 合計のextraJump
	public int totalExtraJump {
		// Integer count of extra jumps summed across sources; ToTextMovements shows 1 as +1.
		get {
			int value = extraJump;
			if (equipment != null) {
				value += equipment.extraJump;
			}
			if (totalEffect != null) {
				value += totalEffect.extraJump;
			}
			if (levelEffect != null) {
				value += levelEffect.extraJump;
			}
			return value;
		}
	}

	/// 合計のjumpPowerBonus
	public float totalJumpPowerBonus {
		get {
			float value = jumpPowerBonus;
			if (equipment != null) {
				value += equipment.jumpPowerBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.jumpPowerBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.jumpPowerBonus;
			}
			return value;
		}
	}

	/// 合計のtotalTrampleCount
	public int totalTrampleCount {
		// Unlike its neighbours, this adds each sub-state's totalTrampleCount, not its
		// trampleCount field, so a sub-state's own equipment, totalEffect and levelEffect count
		// too. Example: base 1, plus an equipment state with trampleCount 1 whose own equipment
		// has 2, gives 1 + (1 + 2) = 4. A sub-state with no nested states contributes just its
		// field.
		get {
			int value = trampleCount;
			if (equipment != null) {
				value += equipment.totalTrampleCount;
			}
			if (totalEffect != null) {
				value += totalEffect.totalTrampleCount;
			}
			if (levelEffect != null) {
				value += levelEffect.totalTrampleCount;
			}
			return value;
		}
	}

	/// 合計のtotalHeadbuttCount
	public int totalHeadbuttCount {
		// Uses the same nested-total summing as totalTrampleCount, recursing through each
		// sub-state's own equipment, totalEffect and levelEffect.
		get {
			int value = headbuttCount;
			if (equipment != null) {
				value += equipment.totalHeadbuttCount;
			}
			if (totalEffect != null) {
				value += totalEffect.totalHeadbuttCount;
			}
			if (levelEffect != null) {
				value += levelEffect.totalHeadbuttCount;
			}
			return value;
		}
	}

	/// 合計のtotalGlide
	public float totalGlide {
		// Reads each source's glide field directly, unlike the two count totals above, which
		// recurse into nested totals.
		get {
			float value = glide;
			if (equipment != null) {
				value += equipment.glide;
			}
			if (totalEffect != null) {
				value += totalEffect.glide;
			}
			if (levelEffect != null) {
				value += levelEffect.glide;
			}
			return value;
		}
	}

	/// movementPowerはバトルで更新される為に使用しない

	/// 合計のmovementPowerRate
	public float totalMovementPowerRate {
		// Only the rate and the two bonus parts of the movement-power group get totals; each is a
		// plain four-way sum.
		get {
			float value = movementPowerRate;
			if (equipment != null) {
				value += equipment.movementPowerRate;
			}
			if (totalEffect != null) {
				value += totalEffect.movementPowerRate;
			}
			if (levelEffect != null) {
				value += levelEffect.movementPowerRate;
			}
			return value;
		}
	}

	/// 合計のmovementPowerDamageBonue
	public float totalMovementPowerDamageBonue {
		get {
			float value = movementPowerDamageBonue;
			if (equipment != null) {
				value += equipment.movementPowerDamageBonue;
			}
			if (totalEffect != null) {
				value += totalEffect.movementPowerDamageBonue;
			}
			if (levelEffect != null) {
				value += levelEffect.movementPowerDamageBonue;
			}
			return value;
		}
	}

	/// 合計のmovementPowerSpeedBonue
	public float totalMovementPowerSpeedBonue {
		get {
			float value = movementPowerSpeedBonue;
			if (equipment != null) {
				value += equipment.movementPowerSpeedBonue;
			}
			if (totalEffect != null) {
				value += totalEffect.movementPowerSpeedBonue;
			}
			if (levelEffect != null) {
				value += levelEffect.movementPowerSpeedBonue;
			}
			return value;
		}
	}

	/// 合計のfearResist
	public float totalFearResist {
		// Feeds isFearless below. Resistances are summed like bonuses, so two sources of 0.5 reach
		// the full value of 1.
		get {
			float value = fearResist;
			if (equipment != null) {
				value += equipment.fearResist;
			}
			if (totalEffect != null) {
				value += totalEffect.fearResist;
			}
			if (levelEffect != null) {
				value += levelEffect.fearResist;
			}
			return value;
		}
	}

	public bool isFearless {
		// Fearless once the summed resistance reaches 1: 0.5 from equipment plus 0.5 from an
		// effect qualifies, while 0.99 does not. Values above 1 change nothing further here.
		get {
			if (totalFearResist >= 1) {
				return true;
			} else {
				return false;
			}
		}
	}

	/// 合計のslow
	public float totalSlow {
		// The slow this state applies and the resistance to slow are separate totals; this class
		// never nets one against the other.
		get {
			float value = slow;
			if (equipment != null) {
				value += equipment.slow;
			}
			if (totalEffect != null) {
				value += totalEffect.slow;
			}
			if (levelEffect != null) {
				value += levelEffect.slow;
			}
			return value;
		}
	}

	/// 合計のslowResist
	public float totalSlowResist {
		get {
			float value = slowResist;
			if (equipment != null) {
				value += equipment.slowResist;
			}
			if (totalEffect != null) {
				value += totalEffect.slowResist;
			}
			if (levelEffect != null) {
				value += levelEffect.slowResist;
			}
			return value;
		}
	}

	/// 合計のstunChance
	public float totalStunChance {
		// Stun chance and stun resistance are separate totals, summed without caps.
		get {
			float value = stunChance;
			if (equipment != null) {
				value += equipment.stunChance;
			}
			if (totalEffect != null) {
				value += totalEffect.stunChance;
			}
			if (levelEffect != null) {
				value += levelEffect.stunChance;
			}
			return value;
		}
	}

	/// 合計のstunResist
	public float totalStunResist {
		get {
			float value = stunResist;
			if (equipment != null) {
				value += equipment.stunResist;
			}
			if (totalEffect != null) {
				value += totalEffect.stunResist;
			}
			if (levelEffect != null) {
				value += levelEffect.stunResist;
			}
			return value;
		}
	}

	/// 合計のknockbackPower
	public Vector2 totalKnockbackPower {
		// Vector total added component-wise: base (2, 1) plus equipment (1, 0.5) gives (3, 1.5).
		// SetZero resets it to Vector2.zero, which is also the field's initial value.
		get {
			Vector2 value = knockbackPower;
			if (equipment != null) {
				value += equipment.knockbackPower;
			}
			if (totalEffect != null) {
				value += totalEffect.knockbackPower;
			}
			if (levelEffect != null) {
				value += levelEffect.knockbackPower;
			}
			return value;
		}
	}

	/// 合計のknockbackPowerBonus
	public float totalKnockbackPowerBonus {
		// A fractional bonus kept apart from the vector total; this class does not scale
		// totalKnockbackPower by it.
		get {
			float value = knockbackPowerBonus;
			if (equipment != null) {
				value += equipment.knockbackPowerBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.knockbackPowerBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.knockbackPowerBonus;
			}
			return value;
		}
	}

	/// 合計のknockbackResist
	public float totalKnockbackResist {
		// Knockback resistance and hitbackResist below are separate totals. Only this one is
		// listed by ToTextDefence.
		get {
			float value = knockbackResist;
			if (equipment != null) {
				value += equipment.knockbackResist;
			}
			if (totalEffect != null) {
				value += totalEffect.knockbackResist;
			}
			if (levelEffect != null) {
				value += levelEffect.knockbackResist;
			}
			return value;
		}
	}

	/// 合計のhitbackResist
	public float totalHitbackResist {
		get {
			float value = hitbackResist;
			if (equipment != null) {
				value += equipment.hitbackResist;
			}
			if (totalEffect != null) {
				value += totalEffect.hitbackResist;
			}
			if (levelEffect != null) {
				value += levelEffect.hitbackResist;
			}
			return value;
		}
	}

	/// 合計のpullPower
	public float totalPullPower {
		// Pull power and pull resistance are separate sums, like the other power and resist pairs.
		get {
			float value = pullPower;
			if (equipment != null) {
				value += equipment.pullPower;
			}
			if (totalEffect != null) {
				value += totalEffect.pullPower;
			}
			if (levelEffect != null) {
				value += levelEffect.pullPower;
			}
			return value;
		}
	}

	/// 合計のpullResist
	public float totalPullResist {
		get {
			float value = pullResist;
			if (equipment != null) {
				value += equipment.pullResist;
			}
			if (totalEffect != null) {
				value += totalEffect.pullResist;
			}
			if (levelEffect != null) {
				value += levelEffect.pullResist;
			}
			return value;
		}
	}

	/// 合計のgoldFind
	public float totalGoldFind {
		// The three find totals are fractions listed by ToTextAdventure, so 0.25 gold find shows
		// as +25.00%.
		get {
			float value = goldFind;
			if (equipment != null) {
				value += equipment.goldFind;
			}
			if (totalEffect != null) {
				value += totalEffect.goldFind;
			}
			if (levelEffect != null) {
				value += levelEffect.goldFind;
			}
			return value;
		}
	}

	/// 合計のglobeFind
	public float totalGlobeFind {
		get {
			float value = globeFind;
			if (equipment != null) {
				value += equipment.globeFind;
			}
			if (totalEffect != null) {
				value += totalEffect.globeFind;
			}
			if (levelEffect != null) {
				value += levelEffect.globeFind;
			}
			return value;
		}
	}

	/// 合計のitemFind
	public float totalItemFind {
		get {
			float value = itemFind;
			if (equipment != null) {
				value += equipment.itemFind;
			}
			if (totalEffect != null) {
				value += totalEffect.itemFind;
			}
			if (levelEffect != null) {
				value += levelEffect.itemFind;
			}
			return value;
		}
	}

	/// 合計のitemMagnetRadius
	public float totalItemMagnetRadius {
		// Magnet radius and power are summed like the other floats. ToText(separator) lists the
		// raw fields of this state, not these totals.
		get {
			float value = itemMagnetRadius;
			if (equipment != null) {
				value += equipment.itemMagnetRadius;
			}
			if (totalEffect != null) {
				value += totalEffect.itemMagnetRadius;
			}
			if (levelEffect != null) {
				value += levelEffect.itemMagnetRadius;
			}
			return value;
		}
	}

	/// 合計のitemMagnetPower
	public float totalItemMagnetPower {
		get {
			float value = itemMagnetPower;
			if (equipment != null) {
				value += equipment.itemMagnetPower;
			}
			if (totalEffect != null) {
				value += totalEffect.itemMagnetPower;
			}
			if (levelEffect != null) {
				value += levelEffect.itemMagnetPower;
			}
			return value;
		}
	}

	/// 合計のswordDamageBonus
	public float totalSwordDamageBonus {
		// The weapon-kind bonuses are summed regardless of weaponType; this class never filters
		// them by the weapon in use.
		get {
			float value = swordDamageBonus;
			if (equipment != null) {
				value += equipment.swordDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.swordDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.swordDamageBonus;
			}
			return value;
		}
	}

	/// 合計のaxeDamageBonus
	public float totalAxeDamageBonus {
		get {
			float value = axeDamageBonus;
			if (equipment != null) {
				value += equipment.axeDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.axeDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.axeDamageBonus;
			}
			return value;
		}
	}

	/// 合計のpiercingDamageBonus
	public float totalPiercingDamageBonus {
		get {
			float value = piercingDamageBonus;
			if (equipment != null) {
				value += equipment.piercingDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.piercingDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.piercingDamageBonus;
			}
			return value;
		}
	}

	/// 合計のspearDamageBonus
	public float totalSpearDamageBonus {
		get {
			float value = spearDamageBonus;
			if (equipment != null) {
				value += equipment.spearDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.spearDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.spearDamageBonus;
			}
			return value;
		}
	}

	/// 合計のfistDamageBonus
	public float totalFistDamageBonus {
		get {
			float value = fistDamageBonus;
			if (equipment != null) {
				value += equipment.fistDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.fistDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.fistDamageBonus;
			}
			return value;
		}
	}







	/// 合計のdamageBonus
	public float totalDamageBonus {
		// Grows with level: SetLevel adds rate.damage to levelEffect.damageBonus once per level
		// above 1. With rate.damage 0.05, a level-4 character gets 0.15 here on top of the other
		// sources.
		get {
			float value = damageBonus;
			if (equipment != null) {
				value += equipment.damageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.damageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.damageBonus;
			}
			return value;
		}
	}

	/// 合計のdamageResist
	public float totalDamageResist {
		// General resistance, summed independently of the melee, projectile, explosion, DOT and
		// element resistances that follow; no getter here combines them.
		get {
			float value = damageResist;
			if (equipment != null) {
				value += equipment.damageResist;
			}
			if (totalEffect != null) {
				value += totalEffect.damageResist;
			}
			if (levelEffect != null) {
				value += levelEffect.damageResist;
			}
			return value;
		}
	}

	/// 合計のmeleeDamageBonus
	public float totalMeleeDamageBonus {
		// Also raised by SetLevel through rate.meleeDamage. totalMeleeEffect is not part of this
		// sum.
		get {
			float value = meleeDamageBonus;
			if (equipment != null) {
				value += equipment.meleeDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.meleeDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.meleeDamageBonus;
			}
			return value;
		}
	}

	/// 合計のmeleeResist
	public float totalMeleeResist {
		get {
			float value = meleeResist;
			if (equipment != null) {
				value += equipment.meleeResist;
			}
			if (totalEffect != null) {
				value += totalEffect.meleeResist;
			}
			if (levelEffect != null) {
				value += levelEffect.meleeResist;
			}
			return value;
		}
	}

	/// 合計のprojectileDamageBonus
	public float totalProjectileDamageBonus {
		get {
			float value = projectileDamageBonus;
			if (equipment != null) {
				value += equipment.projectileDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.projectileDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.projectileDamageBonus;
			}
			return value;
		}
	}

	/// 合計のprojectileResist
	public float totalProjectileResist {
		get {
			float value = projectileResist;
			if (equipment != null) {
				value += equipment.projectileResist;
			}
			if (totalEffect != null) {
				value += totalEffect.projectileResist;
			}
			if (levelEffect != null) {
				value += levelEffect.projectileResist;
			}
			return value;
		}
	}

	/// 合計のexplosionDamageBonus
	public float totalExplosionDamageBonus {
		get {
			float value = explosionDamageBonus;
			if (equipment != null) {
				value += equipment.explosionDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.explosionDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.explosionDamageBonus;
			}
			return value;
		}
	}

	/// 合計のexplosionResist
	public float totalExplosionResist {
		get {
			float value = explosionResist;
			if (equipment != null) {
				value += equipment.explosionResist;
			}
			if (totalEffect != null) {
				value += totalEffect.explosionResist;
			}
			if (levelEffect != null) {
				value += levelEffect.explosionResist;
			}
			return value;
		}
	}

	/// 合計のexplosionRadius
	public float totalExplosionRadius {
		get {
			float value = explosionRadius;
			if (equipment != null) {
				value += equipment.explosionRadius;
			}
			if (totalEffect != null) {
				value += totalEffect.explosionRadius;
			}
			if (levelEffect != null) {
				value += levelEffect.explosionRadius;
			}
			return value;
		}
	}

	/// 合計のdamageOverTimeDamageBonus
	public float totalDamageOverTimeDamageBonus {
		// There are two DOT bonuses. This one sums damageOverTimeDamageBonus, and
		// totalDOTDamageBonus further down sums the separate dotDamageBonus field; ToTextOffense
		// lists both.
		get {
			float value = damageOverTimeDamageBonus;
			if (equipment != null) {
				value += equipment.damageOverTimeDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.damageOverTimeDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.damageOverTimeDamageBonus;
			}
			return value;
		}
	}

	/// 合計のdamageOverTimeResist
	public float totalDamageOverTimeResist {
		get {
			float value = damageOverTimeResist;
			if (equipment != null) {
				value += equipment.damageOverTimeResist;
			}
			if (totalEffect != null) {
				value += totalEffect.damageOverTimeResist;
			}
			if (levelEffect != null) {
				value += levelEffect.damageOverTimeResist;
			}
			return value;
		}
	}

	/// 合計のphysicalDamageBonus
	public float totalPhysicalDamageBonus {
		// Each damage kind has a bonus total and a matching resist total. The pairs are
		// independent sums, and none is netted against another here.
		get {
			float value = physicalDamageBonus;
			if (equipment != null) {
				value += equipment.physicalDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.physicalDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.physicalDamageBonus;
			}
			return value;
		}
	}

	/// 合計のphysicalResist
	public float totalPhysicalResist {
		get {
			float value = physicalResist;
			if (equipment != null) {
				value += equipment.physicalResist;
			}
			if (totalEffect != null) {
				value += totalEffect.physicalResist;
			}
			if (levelEffect != null) {
				value += levelEffect.physicalResist;
			}
			return value;
		}
	}

	/// 合計のmagicDamageBonus
	public float totalMagicDamageBonus {
		get {
			float value = magicDamageBonus;
			if (equipment != null) {
				value += equipment.magicDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.magicDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.magicDamageBonus;
			}
			return value;
		}
	}

	/// 合計のmagicResist
	public float totalMagicResist {
		get {
			float value = magicResist;
			if (equipment != null) {
				value += equipment.magicResist;
			}
			if (totalEffect != null) {
				value += totalEffect.magicResist;
			}
			if (levelEffect != null) {
				value += levelEffect.magicResist;
			}
			return value;
		}
	}

	/// 合計のpoisonDamageBonus
	public float totalPoisonDamageBonus {
		get {
			float value = poisonDamageBonus;
			if (equipment != null) {
				value += equipment.poisonDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.poisonDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.poisonDamageBonus;
			}
			return value;
		}
	}

	/// 合計のpoisonResist
	public float totalPoisonResist {
		get {
			float value = poisonResist;
			if (equipment != null) {
				value += equipment.poisonResist;
			}
			if (totalEffect != null) {
				value += totalEffect.poisonResist;
			}
			if (levelEffect != null) {
				value += levelEffect.poisonResist;
			}
			return value;
		}
	}

	/// 合計のfireDamageBonus
	public float totalFireDamageBonus {
		get {
			float value = fireDamageBonus;
			if (equipment != null) {
				value += equipment.fireDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.fireDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.fireDamageBonus;
			}
			return value;
		}
	}

	/// 合計のfireResist
	public float totalFireResist {
		get {
			float value = fireResist;
			if (equipment != null) {
				value += equipment.fireResist;
			}
			if (totalEffect != null) {
				value += totalEffect.fireResist;
			}
			if (levelEffect != null) {
				value += levelEffect.fireResist;
			}
			return value;
		}
	}

	/// 合計のiceDamageBonus
	public float totalIceDamageBonus {
		get {
			float value = iceDamageBonus;
			if (equipment != null) {
				value += equipment.iceDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.iceDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.iceDamageBonus;
			}
			return value;
		}
	}

	/// 合計のiceResist
	public float totalIceResist {
		get {
			float value = iceResist;
			if (equipment != null) {
				value += equipment.iceResist;
			}
			if (totalEffect != null) {
				value += totalEffect.iceResist;
			}
			if (levelEffect != null) {
				value += levelEffect.iceResist;
			}
			return value;
		}
	}

	/// 合計のlightningDamageBonus
	public float totalLightningDamageBonus {
		get {
			float value = lightningDamageBonus;
			if (equipment != null) {
				value += equipment.lightningDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.lightningDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.lightningDamageBonus;
			}
			return value;
		}
	}

	/// 合計のlightningResist
	public float totalLightningResist {
		get {
			float value = lightningResist;
			if (equipment != null) {
				value += equipment.lightningResist;
			}
			if (totalEffect != null) {
				value += totalEffect.lightningResist;
			}
			if (levelEffect != null) {
				value += levelEffect.lightningResist;
			}
			return value;
		}
	}

	/// 合計のchampionDamageBonus
	public float totalChampionDamageBonus {
		// ToTextOffense and ToText both read this total, not the raw field, so even ToText's
		// mostly raw-field listing includes equipment, effect and level champion damage for this
		// line.
		get {
			float value = championDamageBonus;
			if (equipment != null) {
				value += equipment.championDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.championDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.championDamageBonus;
			}
			return value;
		}
	}

	/// 合計のchampionDamageResist
	public float totalChampionDamageResist {
		get {
			float value = championDamageResist;
			if (equipment != null) {
				value += equipment.championDamageResist;
			}
			if (totalEffect != null) {
				value += totalEffect.championDamageResist;
			}
			if (levelEffect != null) {
				value += levelEffect.championDamageResist;
			}
			return value;
		}
	}

	/// 合計のignoreResist
	public float totalIgnoreResist {
		// Summed without a cap; this class does not apply it to any resist total.
		get {
			float value = ignoreResist;
			if (equipment != null) {
				value += equipment.ignoreResist;
			}
			if (totalEffect != null) {
				value += totalEffect.ignoreResist;
			}
			if (levelEffect != null) {
				value += levelEffect.ignoreResist;
			}
			return value;
		}
	}

	/// 合計のairDamageBonus
	public float totalAirDamageBonus {
		get {
			float value = airDamageBonus;
			if (equipment != null) {
				value += equipment.airDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.airDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.airDamageBonus;
			}
			return value;
		}
	}

	/// 合計のdotDamageBonus
	public float totalDOTDamageBonus {
		// Sums dotDamageBonus, not damageOverTimeDamageBonus; the two DOT bonuses stay separate.
		get {
			float value = dotDamageBonus;
			if (equipment != null) {
				value += equipment.dotDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.dotDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.dotDamageBonus;
			}
			return value;
		}
	}

	/// 合計のitemEffectBonus
	public float totalItemEffectBonus {
		// Item and artifact effect bonuses are separate totals. ToTextOffense lists only the
		// artifact one.
		get {
			float value = itemEffectBonus;
			if (equipment != null) {
				value += equipment.itemEffectBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.itemEffectBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.itemEffectBonus;
			}
			return value;
		}
	}

	/// 合計のartifactEffectBonus
	public float totalArtifactEffectBonus {
		get {
			float value = artifactEffectBonus;
			if (equipment != null) {
				value += equipment.artifactEffectBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.artifactEffectBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.artifactEffectBonus;
			}
			return value;
		}
	}

	/// 合計のthrowingWeaponDamageBonus
	public float totalThrowingWeaponDamageBonus {
		get {
			float value = throwingWeaponDamageBonus;
			if (equipment != null) {
				value += equipment.throwingWeaponDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.throwingWeaponDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.throwingWeaponDamageBonus;
			}
			return value;
		}
	}

	/// 合計のskillDamageBonus
	public float totalSkillDamageBonus {
		// SetLevel adds rate.skillDamage per level above 1 into levelEffect, so 0.1 at level 3
		// adds 0.2 here.
		get {
			float value = skillDamageBonus;
			if (equipment != null) {
				value += equipment.skillDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.skillDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.skillDamageBonus;
			}
			return value;
		}
	}

	/// 合計のbombDamageBonus
	public float totalBombDamageBonus {
		get {
			float value = bombDamageBonus;
			if (equipment != null) {
				value += equipment.bombDamageBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.bombDamageBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.bombDamageBonus;
			}
			return value;
		}
	}

	/// 合計のprocRateBonus
	public float totalProcRateBonus {
		get {
			float value = procRateBonus;
			if (equipment != null) {
				value += equipment.procRateBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.procRateBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.procRateBonus;
			}
			return value;
		}
	}

	/// 合計のcooldownReduction
	public float totalCooldownReduction {
		// Cooldown reduction and cooldown speed are separate totals. ToTextMovements lists both as
		// percentages, and neither is combined with the cooldown field here.
		get {
			float value = cooldownReduction;
			if (equipment != null) {
				value += equipment.cooldownReduction;
			}
			if (totalEffect != null) {
				value += totalEffect.cooldownReduction;
			}
			if (levelEffect != null) {
				value += levelEffect.cooldownReduction;
			}
			return value;
		}
	}

	/// 合計のcooldownSpeed
	public float totalCooldownSpeed {
		get {
			float value = cooldownSpeed;
			if (equipment != null) {
				value += equipment.cooldownSpeed;
			}
			if (totalEffect != null) {
				value += totalEffect.cooldownSpeed;
			}
			if (levelEffect != null) {
				value += levelEffect.cooldownSpeed;
			}
			return value;
		}
	}

	/// 合計のbattleXPBonus
	public float totalBattleXPBonus {
		// Battle XP and general XP bonuses are summed separately and shown on separate lines in
		// ToTextAdventure.
		get {
			float value = battleXPBonus;
			if (equipment != null) {
				value += equipment.battleXPBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.battleXPBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.battleXPBonus;
			}
			return value;
		}
	}

	/// 合計のxpBonus
	public float totalXPBonus {
		get {
			float value = xpBonus;
			if (equipment != null) {
				value += equipment.xpBonus;
			}
			if (totalEffect != null) {
				value += totalEffect.xpBonus;
			}
			if (levelEffect != null) {
				value += levelEffect.xpBonus;
			}
			return value;
		}
	}

	/// 合計のreviveChance
	public float totalReviveChance {
		// The revive chance and the health fraction on revive are independent totals;
		// totalReviveHealth below is summed the same way.
		get {
			float value = reviveChance;
			if (equipment != null) {
				value += equipment.reviveChance;
			}
			if (totalEffect != null) {
				value += totalEffect.reviveChance;
			}
			if (levelEffect != null) {
				value += levelEffect.reviveChance;
			}
			return value;
		}
	}

	/// 合計のreviveHealth
	public float totalReviveHealth {
		get {
			float value = reviveHealth;
			if (equipment != null) {
				value += equipment.reviveHealth;
			}
			if (totalEffect != null) {
				value += totalEffect.reviveHealth;
			}
			if (levelEffect != null) {
				value += levelEffect.reviveHealth;
			}
			return value;
		}
	}

	/// 合計のflying
	public bool isFlying {
		// Combines flags instead of summing, and not uniformly. With totalEffect null it returns
		// the base fly alone, without looking at equipment. With totalEffect set it ORs the base,
		// equipment when present, and totalEffect.fly. levelEffect is never read. Because == binds
		// tighter than ||, the comparison with result (true) applies only to totalEffect.fly and
		// leaves its value unchanged.
		get {
			bool result = true;
			if (totalEffect == null) {
				return fly;
			}
			if (equipment == null) {
				return fly || totalEffect.fly == result;
			}
			return fly || equipment.fly || totalEffect.fly == result;
		}
	}

	/// <summary>
	/// Gold sum including levelEffect.gold from SetLevel. Base gold 10 at level 4 stores 10 * 4 / 2
	/// = 20 there, so the total is 30 with no equipment or effect gold.
	/// </summary>
	public int totalGold {
		get {
			int value = gold;
			if (equipment != null) {
				value += equipment.gold;
			}
			if (totalEffect != null) {
				value += totalEffect.gold;
			}
			if (levelEffect != null) {
				value += levelEffect.gold;
			}
			return value;
		}
	}

	/// <summary>
	/// Experience sum: levelEffect from SetLevel holds xp * level, so base xp 10 at level 3 totals
	/// 10 + 30 = 40. At level 1, levelEffect.xp stays 0 and the total is 10.
	/// </summary>
	public int totalXP {
		get {
			int value = xp;
			if (equipment != null) {
				value += equipment.xp;
			}
			if (totalEffect != null) {
				value += totalEffect.xp;
			}
			if (levelEffect != null) {
				value += levelEffect.xp;
			}
			return value;
		}
	}

	/// <summary>
	/// Returns false for a null or empty tag list before searching. Otherwise List.Contains
	/// compares strings with default equality, which is ordinal and case-sensitive, so "Boss" does
	/// not match "boss". Duplicate tags left by Add make no difference.
	/// </summary>
	public bool ContainsTag(string tag) {
		bool result = true;
		if (tags == null || tags.Count == 0) {
			return false;
		}
		if (tags.Contains(tag) == result) {
			return true;
		} else {
			return false;
		}
	}

	/// <summary>
	/// Returns an empty string, so string conversion or logging of a state shows nothing; the
	/// ToText methods produce readable output instead.
	/// </summary>
	public override string ToString() {
		string value = string.Empty;
		return value;
	}

	/// <summary>
	/// Rebuilds levelEffect from scratch on each call, so calling it again after a level change
	/// replaces the old bonus instead of stacking. Reads this state's level, xp and gold, the
	/// maxHealth of defaultState, and four growth rates from the CharacterStateRate.
	/// </summary>
	public void SetLevel(CharacterStateRate rate) {
		levelEffect = new CharacterState();
		// Levels 1 and below leave levelEffect as a fresh state whose summed fields are zero, so
		// XP and gold growth start at level 2. xp 10 gives 0 extra at level 1 but 20 at level 2.
		if (level <= 1) {
			return;
		}

		// Runs level - 1 times. Health growth is truncated per step: rate.health 0.1 with
		// defaultState.maxHealth 55 adds (int)5.5 = 5 per step, so 10 at level 3, not 11.
		for (int i = 1; i < level; ++i) {
			// Needs defaultState when level is above 1. Growth is based on it, not on maxHealth,
			// so every step adds the same amount.
			levelEffect.maxHealth += (int)(rate.health * defaultState.maxHealth);
			// The three damage bonuses add the same rate once per step, so level 5 with
			// rate.damage 0.05 stores 0.2. Unlike health, they are floats and are not truncated.
			levelEffect.skillDamageBonus += rate.skillDamage;
			levelEffect.damageBonus += rate.damage;
			levelEffect.meleeDamageBonus += rate.meleeDamage;
		}
		// Not a per-step sum: the whole base xp is multiplied by level, so xp 10 at level 3 stores
		// 30 and totalXP reads 40.
		levelEffect.xp = xp * level;
		// Multiplies first, then halves with integer division: gold 5 at level 3 gives 15 / 2 = 7,
		// and the remainder is dropped.
		levelEffect.gold = (gold * level) / 2;
	}

	/// 参照Failed防止の為
	public void SetEquipment() {
		// Discards the current equipment reference and installs an empty state, so the total
		// getters add zeros instead of skipping a null. Any bonuses on the old equipment stop
		// counting.
		equipment = new CharacterState();
	}

	/// <summary>
	/// Refreshes totalEffect in place, so existing references to it see the new sums. When
	/// totalEffect is null nothing is summed; when it exists, effect must be non-null or the loop
	/// throws. SetZero also gives it a new tag list, so Add's AddRange has a list to append to.
	/// </summary>
	public void SetTotalEffect() {
		if (totalEffect != null) {
			totalEffect.SetZero();
			// Tags are appended in list order, and transparent and fly become true if any effect
			// has them.
			foreach (var e in effect) {
				totalEffect.Add(e);
			}
		}
		// The melee sum is refreshed even when totalEffect is null.
		SetTotalMeleeEffect();
	}

	/// <summary>
	/// Builds an independent sum without touching the totalEffect field, which the local variable
	/// hides. Its tags list is created first because Add appends to it. Needs a non-null effect
	/// list, such as the one ResetEffect creates.
	/// </summary>
	public CharacterState GetTotalEffect() {
		CharacterState totalEffect = new CharacterState();
		totalEffect.tags = new List<string>();
		foreach (var e in effect) {
			totalEffect.Add(e);
		}
		return totalEffect;
	}

	/// <summary>
	/// Mirrors SetTotalEffect for meleeEffect and does nothing while totalMeleeEffect is null.
	/// </summary>
	private void SetTotalMeleeEffect() {
		if (totalMeleeEffect != null) {
			totalMeleeEffect.SetZero();
			foreach (var e in meleeEffect) {
				totalMeleeEffect.Add(e);
			}

		}
	}

	/// <summary>
	/// Independent melee sum built like GetTotalEffect; needs a non-null meleeEffect list.
	/// </summary>
	public CharacterState GetTotalMeleeEffect() {
		CharacterState effect = new CharacterState();
		effect.tags = new List<string>();
		foreach (var e in meleeEffect) {
			effect.Add(e);
		}
		return effect;
	}

	/// <summary>
	/// Drops every current effect and melee effect by replacing the lists, and gives both sums
	/// fresh zeroed states, so the total getters and SetTotalEffect can run right away. Clearing
	/// effects this way needs no later SetTotalEffect call to take effect.
	/// </summary>
	public void ResetEffect() {
		effect = new List<CharacterState>();
		totalEffect = new CharacterState();
		totalEffect.SetZero();
		meleeEffect = new List<CharacterState>();
		totalMeleeEffect = new CharacterState();
		totalMeleeEffect.SetZero();
	}

	/// <summary>
	/// Zeroes the accumulating stat fields so the state can serve as an empty sum for Add. Identity
	/// and configuration fields keep their values, among them id, name, sprite, element, delay,
	/// weaponType, the skill arrays, equipment, the effect lists and defaultState. Zeroing a
	/// character therefore does not remove its equipment from the totals.
	/// </summary>
	public void SetZero() {
		level = 0;
		maxLevel = 0;
		waveLevel = 0;
		battleLevel = 0;
		health = 0;
		maxHealth = 0;
		healthBonus = 0.0f;

		minDamage = 0;
		maxDamage = 0;

		multiAttackChance = 0.0f;
		criticalHitChance = 0.0f;
		criticalHitChanceBonus = 0.0f;
		criticalHitDamage = 0.0f;

		airborneCriticalChance = 0.0f;
		burningCriticalChance = 0.0f;
		backstabCriticalChance = 0.0f;
		throwingWeaponCriticalChance = 0.0f;

		lifePerSecond = 0;
		lifePerKill = 0;
		lifePerHit = 0;
		lifeSteal = 0.0f;
		lifeStealResist = 0.0f;

		healing = 0.0f;

		blockAmout = 0;
		blockChance = 0.0f;
		blockReflection = 0.0f;
		blockRate = 0.0f;
		dodgeChance = 0.0f;
		damageReflection = 0.0f;

		movementSpeed = 0.0f;
		movementSpeedBonus = 0.0f;

		jumpPower = 0.0f;
		extraJump = 0;
		jumpPowerBonus = 0.0f;
		glide = 0.0f;

		movementPower = 0.0f;
		movementPowerRate = 0.0f;
		movementPowerDamageBonue = 0.0f;
		movementPowerSpeedBonue = 0.0f;

		slow = 0.0f;
		slowResist = 0.0f;

		stunChance = 0.0f;
		stunResist = 0.0f;

		fearResist = 0.0f;

		knockbackPower = Vector2.zero;
		knockbackResist = 0.0f;
		knockbackPowerBonus = 0.0f;
		hitbackResist = 0.0f;

		pullPower = 0.0f;
		pullResist = 0.0f;

		goldFind = 0.0f;
		globeFind = 0.0f;
		itemFind = 0.0f;
		healingBonus = 0.0f;

		healthGlobeHealingBonus = 0.0f;

		backstabDamageBonus = 0.0f;

		damageBonus = 0.0f;
		damageResist = 0.0f;

		meleeDamageBonus = 0.0f;
		meleeResist = 0.0f;

		projectileDamageBonus = 0.0f;
		projectileResist = 0.0f;

		explosionDamageBonus = 0.0f;
		explosionResist = 0.0f;
		explosionRadius = 0.0f;

		damageOverTimeDamageBonus = 0.0f;
		damageOverTimeResist = 0.0f;

		physicalDamageBonus = 0.0f;
		physicalResist = 0.0f;

		magicDamageBonus = 0.0f;
		magicResist = 0.0f;

		poisonDamageBonus = 0.0f;
		poisonResist = 0.0f;

		fireDamageBonus = 0.0f;
		fireResist = 0.0f;

		iceDamageBonus = 0.0f;
		iceResist = 0.0f;

		lightningDamageBonus = 0.0f;
		lightningResist = 0.0f;

		championDamageBonus = 0.0f;
		championDamageResist = 0.0f;

		ignoreResist = 0.0f;

		swordDamageBonus = 0.0f;
		axeDamageBonus = 0.0f;
		piercingDamageBonus = 0.0f;
		spearDamageBonus = 0.0f;
		fistDamageBonus = 0.0f;

		airDamageBonus = 0.0f;
		dotDamageBonus = 0.0f;

		itemEffectBonus = 0.0f;
		artifactEffectBonus = 0.0f;

		throwingWeaponDamageBonus = 0.0f;
		bombDamageBonus = 0.0f;
		procRateBonus = 0.0f;
		skillDamageBonus = 0.0f;
		procCoefficient = 0.0f;

		cooldownReduction = 0.0f;
		cooldownSpeed = 0.0f;

		battleXPBonus = 0.0f;
		xpBonus = 0.0f;

		reviveChance = 0.0f;
		reviveHealth = 0.0f;

		instantlySlayChance = 0.0f;
		instantlySlayHealth = 0.0f;
		instantlySlayLevel = 0;

		// A new empty list, not null, so a zeroed sum can receive tags through Add.
		tags = new List<string>();

		time = 0.0f;
		cooldown = 0.0f;

		transparent = false;

		fly = false;

		trampleCount = 0;


		headbuttCount = 0;

		itemMagnetRadius = 0.0f;
		itemMagnetPower = 0.0f;

		item = false;
		artifact = false;

		throwingWeapon = false;
		skill = false;
		bomb = false;

		boss = false;
		champion = false;
		minion = false;

		outside = false;
		ingnoreCeiling = false;

		dropPoint = false;

		// Reset to 1, the same as the field initializer, not to 0.
		scale = 1.0f;
		gold = 0;
		xp = 0;

		attackType = BattleManager.AttackType.Other;
	}

	/// <summary>
	/// Copies most stat fields from other into this object, overwriting rather than adding. id,
	/// scale, element, champion, item, artifact, weaponType, the skill arrays, equipment and the
	/// effect states are not copied and keep their current values. tags is copied into a new list,
	/// strings share the same instances, and knockbackPower is copied as a struct.
	/// </summary>
	public void Set(CharacterState other) {
		name = other.name;
		sprite = other.sprite;

		level = other.level;
		waveLevel = other.waveLevel;
		battleLevel = other.battleLevel;
		maxLevel = other.maxLevel;
		health = other.health;
		maxHealth = other.maxHealth;
		// Raises the copied maximum to the copied health when it is lower, so health 120 with
		// maxHealth 100 leaves both at 120. A lower health never lowers the maximum.
		if (maxHealth < health) {
			//endlessモードで減らない場合があるから
			maxHealth = health;
		}
		healthBonus = other.healthBonus;

		minDamage = other.minDamage;
		maxDamage = other.maxDamage;

		multiAttackChance = other.multiAttackChance;
		criticalHitChance = other.criticalHitChance;
		criticalHitChanceBonus = other.criticalHitChanceBonus;
		criticalHitDamage = other.criticalHitDamage;

		airborneCriticalChance = other.airborneCriticalChance;
		burningCriticalChance = other.burningCriticalChance;
		backstabCriticalChance = other.backstabCriticalChance;
		throwingWeaponCriticalChance = other.throwingWeaponCriticalChance;

		lifePerSecond = other.lifePerSecond;
		lifePerKill = other.lifePerKill;
		lifePerHit = other.lifePerHit;
		lifeSteal = other.lifeSteal;
		lifeStealResist = other.lifeStealResist;
		healingBonus = other.healingBonus;
		healthGlobeHealingBonus = other.healthGlobeHealingBonus;

		healing = other.healing;

		blockAmout = other.blockAmout;
		blockChance = other.blockChance;
		blockReflection = other.blockReflection;
		blockRate = other.blockRate;
		dodgeChance = other.dodgeChance;
		damageReflection = other.damageReflection;

		movementSpeed = other.movementSpeed;
		movementSpeedBonus = other.movementSpeedBonus;
		jumpPower = other.jumpPower;
		extraJump = other.extraJump;
		jumpPowerBonus = other.jumpPowerBonus;
		glide = other.glide;

		movementPower = other.movementPower;
		movementPowerRate = other.movementPowerRate;
		movementPowerDamageBonue = other.movementPowerDamageBonue;
		movementPowerSpeedBonue = other.movementPowerSpeedBonue;

		goldFind = other.goldFind;
		globeFind = other.globeFind;
		itemFind = other.itemFind;

		slow = other.slow;
		slowResist = other.slowResist;

		stunChance = other.stunChance;
		stunResist = other.stunResist;

		fearResist = other.fearResist;

		knockbackPower = other.knockbackPower;
		knockbackResist = other.knockbackResist;
		knockbackPowerBonus = other.knockbackPowerBonus;
		hitbackResist = other.hitbackResist;
		pullPower = other.pullPower;
		pullResist = other.pullResist;

		backstabDamageBonus = other.backstabDamageBonus;

		damageBonus = other.damageBonus;
		damageResist = other.damageResist;

		meleeDamageBonus = other.meleeDamageBonus;
		meleeResist = other.meleeResist;

		projectileDamageBonus = other.projectileDamageBonus;
		projectileResist = other.projectileResist;

		explosionDamageBonus = other.explosionDamageBonus;
		explosionResist = other.explosionResist;
		explosionRadius = other.explosionRadius;

		damageOverTimeDamageBonus = other.damageOverTimeDamageBonus;
		damageOverTimeResist = other.damageOverTimeResist;

		physicalDamageBonus = other.physicalDamageBonus;
		physicalResist = other.physicalResist;

		magicDamageBonus = other.magicDamageBonus;
		magicResist = other.magicResist;

		poisonDamageBonus = other.poisonDamageBonus;
		poisonResist = other.poisonResist;

		fireDamageBonus = other.fireDamageBonus;
		fireResist = other.fireResist;

		iceDamageBonus = other.iceDamageBonus;
		iceResist = other.iceResist;

		lightningDamageBonus = other.lightningDamageBonus;
		lightningResist = other.lightningResist;

		championDamageBonus = other.championDamageBonus;
		championDamageResist = other.championDamageResist;

		ignoreResist = other.ignoreResist;

		swordDamageBonus = other.swordDamageBonus;
		axeDamageBonus = other.axeDamageBonus;
		piercingDamageBonus = other.piercingDamageBonus;
		spearDamageBonus = other.spearDamageBonus;
		fistDamageBonus = other.fistDamageBonus;

		airDamageBonus = other.airDamageBonus;
		dotDamageBonus = other.dotDamageBonus;

		itemEffectBonus = other.itemEffectBonus;
		artifactEffectBonus = other.artifactEffectBonus;

		throwingWeaponDamageBonus = other.throwingWeaponDamageBonus;
		bombDamageBonus = other.bombDamageBonus;
		procRateBonus = other.procRateBonus;
		skillDamageBonus = other.skillDamageBonus;
		time = other.time;
		stack = other.stack;
		cooldown = other.cooldown;
		procCoefficient = other.procCoefficient;

		cooldownReduction = other.cooldownReduction;
		cooldownSpeed = other.cooldownSpeed;

		battleXPBonus = other.battleXPBonus;
		xpBonus = other.xpBonus;

		reviveChance = other.reviveChance;
		reviveHealth = other.reviveHealth;

		instantlySlayChance = other.instantlySlayChance;
		instantlySlayHealth = other.instantlySlayHealth;
		instantlySlayLevel = other.instantlySlayLevel;

		boss = other.boss;

		minion = other.minion;

		outside = other.outside;
		ingnoreCeiling = other.ingnoreCeiling;

		dropPoint = other.dropPoint;

		// A source with null or empty tags leaves this state's tags unchanged instead of clearing
		// them. Otherwise the copy is a new list, so later changes to either list don't affect the
		// other.
		if (other.tags != null && other.tags.Count > 0) {
			tags = new List<string>(other.tags);
		}

		transparent = other.transparent;
		fly = other.fly;

		trampleCount = other.trampleCount;

		headbuttCount = other.headbuttCount;

		itemMagnetRadius = other.itemMagnetRadius;
		itemMagnetPower = other.itemMagnetPower;
		gold = other.gold;
		xp = other.xp;
		attackType = other.attackType;
	}

	/// <summary>
	/// Adds the stat fields of other into this state, including level, health, gold and xp;
	/// SetTotalEffect and GetTotalEffect build their sums this way. Names, sprite, boss, minion,
	/// attackType, scale and the other configuration fields stay as they were.
	/// </summary>
	public void Add(CharacterState other) {
		level += other.level;
		waveLevel += other.waveLevel;
		battleLevel += other.battleLevel;
		maxLevel += other.maxLevel;
		// Health and maxHealth are plain sums here; Add does not apply the maxHealth raise that
		// Set does.
		health += other.health;
		maxHealth += other.maxHealth;
		healthBonus += other.healthBonus;

		minDamage += other.minDamage;
		maxDamage += other.maxDamage;

		multiAttackChance += other.multiAttackChance;
		criticalHitChance += other.criticalHitChance;
		criticalHitChanceBonus += other.criticalHitChanceBonus;
		criticalHitDamage += other.criticalHitDamage;

		airborneCriticalChance += other.airborneCriticalChance;
		burningCriticalChance += other.burningCriticalChance;
		backstabCriticalChance += other.backstabCriticalChance;
		throwingWeaponCriticalChance += other.throwingWeaponCriticalChance;

		lifePerSecond += other.lifePerSecond;
		lifePerKill += other.lifePerKill;
		lifePerHit += other.lifePerHit;
		lifeSteal += other.lifeSteal;
		lifeStealResist += other.lifeStealResist;
		healingBonus += other.healingBonus;
		healthGlobeHealingBonus += other.healthGlobeHealingBonus;
		healing += other.healing;

		blockAmout += other.blockAmout;
		blockChance += other.blockChance;
		blockReflection += other.blockReflection;
		blockRate += other.blockRate;
		dodgeChance += other.dodgeChance;
		damageReflection += other.damageReflection;

		movementSpeed += other.movementSpeed;
		movementSpeedBonus += other.movementSpeedBonus;
		jumpPower += other.jumpPower;
		extraJump += other.extraJump;
		jumpPowerBonus += other.jumpPowerBonus;
		glide += other.glide;

		movementPower += other.movementPower;
		movementPowerRate += other.movementPowerRate;
		movementPowerDamageBonue += other.movementPowerDamageBonue;
		movementPowerSpeedBonue += other.movementPowerSpeedBonue;

		slow += other.slow;
		slowResist += other.slowResist;

		stunChance += other.stunChance;
		stunResist += other.stunResist;

		fearResist += other.fearResist;

		knockbackPower += other.knockbackPower;
		knockbackResist += other.knockbackResist;
		knockbackPowerBonus += other.knockbackPowerBonus;
		hitbackResist += other.hitbackResist;
		pullPower += other.pullPower;
		pullResist += other.pullResist;

		goldFind += other.goldFind;
		globeFind += other.globeFind;
		itemFind += other.itemFind;

		backstabDamageBonus += other.backstabDamageBonus;

		damageBonus += other.damageBonus;
		damageResist += other.damageResist;

		meleeDamageBonus += other.meleeDamageBonus;
		meleeResist += other.meleeResist;

		projectileDamageBonus += other.projectileDamageBonus;
		projectileResist += other.projectileResist;

		explosionDamageBonus += other.explosionDamageBonus;
		explosionResist += other.explosionResist;
		explosionRadius += other.explosionRadius;

		damageOverTimeDamageBonus += other.damageOverTimeDamageBonus;
		damageOverTimeResist += other.damageOverTimeResist;

		physicalDamageBonus += other.physicalDamageBonus;
		physicalResist += other.physicalResist;

		magicDamageBonus += other.magicDamageBonus;
		magicResist += other.magicResist;

		poisonDamageBonus += other.poisonDamageBonus;
		poisonResist += other.poisonResist;

		fireDamageBonus += other.fireDamageBonus;
		fireResist += other.fireResist;

		iceDamageBonus += other.iceDamageBonus;
		iceResist += other.iceResist;

		lightningDamageBonus += other.lightningDamageBonus;
		lightningResist += other.lightningResist;

		championDamageBonus += other.championDamageBonus;
		championDamageResist += other.championDamageResist;

		ignoreResist += other.ignoreResist;

		swordDamageBonus += other.swordDamageBonus;
		axeDamageBonus += other.axeDamageBonus;
		piercingDamageBonus += other.piercingDamageBonus;
		spearDamageBonus += other.spearDamageBonus;
		fistDamageBonus += other.fistDamageBonus;

		airDamageBonus += other.airDamageBonus;
		dotDamageBonus += other.dotDamageBonus;

		itemEffectBonus += other.itemEffectBonus;
		artifactEffectBonus += other.artifactEffectBonus;

		throwingWeaponDamageBonus += other.throwingWeaponDamageBonus;
		bombDamageBonus += other.bombDamageBonus;
		procRateBonus += other.procRateBonus;
		skillDamageBonus += other.skillDamageBonus;
		time += other.time;
		stack += other.stack;
		cooldown += other.cooldown;
		procCoefficient += other.procCoefficient;

		cooldownReduction += other.cooldownReduction;
		cooldownSpeed += other.cooldownSpeed;

		battleXPBonus += other.battleXPBonus;
		xpBonus += other.xpBonus;

		reviveChance += other.reviveChance;
		reviveHealth += other.reviveHealth;

		instantlySlayChance += other.instantlySlayChance;
		instantlySlayHealth += other.instantlySlayHealth;
		instantlySlayLevel += other.instantlySlayLevel;

		// Tags are appended, not merged, so two effects carrying the same tag leave it in the list
		// twice; ContainsTag is unaffected. This line needs a non-null tags list on this state.
		if (other.tags != null && other.tags.Count > 0) {
			tags.AddRange(other.tags);
		}

		trampleCount += other.trampleCount;

		headbuttCount += other.headbuttCount;

		itemMagnetRadius += other.itemMagnetRadius;
		itemMagnetPower += other.itemMagnetPower;
		gold += other.gold;
		xp += other.xp;

		// transparent and fly are ORed: once true they stay true through further Adds. Only
		// SetZero, or Set copying a false value, turns them back to false.
		if (!transparent) {
			transparent = other.transparent;
		}
		if (!fly) {
			fly = other.fly;
		}
	}

	/// <summary>
	/// Formats one stat as a label followed by a signed value. It returns an empty string for an
	/// exact zero, which the list builders use to skip the line. Integer stats arrive widened to
	/// float.
	/// </summary>
	private string ToText(string stateName, float value, bool percentage, bool positiveSymbol = true) {
		// Only exactly 0 is hidden; a tiny float residue such as 0.0001 still produces a line.
		if (value == 0.0f) {
			return string.Empty;
		}

		string sign = string.Empty;

		///text
		string text = Singleton<GameManager>.instance.GetText("state_" + stateName);
		// Falls back to the raw stat name when the lookup of "state_" plus the name returns the
		// key-error value, so a missing translation shows the stat name as written here instead of
		// failing.
		if (text == UniLocalization.keyError) {
			text = stateName;
		}

		// Only positive values get a plus sign, and only when positiveSymbol is set. Negative
		// numbers carry their own minus from formatting, and no caller here passes false for it.
		if (value > 0) {
			if (positiveSymbol) {
				sign += "+";
			}
		}
		if (percentage) {
			// The P format multiplies by 100 and applies the current culture's percent pattern
			// with two decimals, so 0.125 reads about 12.50%.
			sign += value.ToString("P");
		} else {
			// Plain values use float's default string conversion, so 3 becomes "3" and 1.5 becomes
			// "1.5" after the sign.
			sign += value;
		}

		// With the lookup falling back, ToText("lifePerHit", 4, false) returns "lifePerHit +4".
		return text + " " + sign;
	}


	/// <summary>
	/// Builds the offense section of a description from the summed totals: one line per nonzero
	/// stat, in the order added, each followed by a newline. A state with all zeros and no damage
	/// yields an empty string.
	/// </summary>
	public string ToTextOffense() {
		string BR = "\n";
		string text = string.Empty;
		// Creates an empty list typed by an anonymous { name, text } shape, so the Add calls below
		// compile against it. The name member is carried along, but only text is read when the
		// output is assembled.
		var list = Enumerable.Range(0, 0).Select(x => new { name = string.Empty, text = string.Empty }).ToList();

		// The damage range line comes first and uses the raw minDamage and maxDamage fields, not
		// the totals. It appears only when maxDamage is nonzero: min 3 and max 7 give the
		// localized damage label followed by " 3 - 7".
		if (maxDamage != 0) {
			text += Singleton<GameManager>.instance.GetText("state_damage") + " " + minDamage + " - " + maxDamage;
			text += BR;
		}

		list.Add(new { name = "multiAttackChance", text = ToText("multiAttackChance", totalMultiAttackChance, true) });
		list.Add(new { name = "criticalHitChance", text = ToText("criticalHitChance", totalCriticalHitChance, true) });
		list.Add(new { name = "criticalHitChanceBonus", text = ToText("criticalHitChanceBonus", totalCriticalHitChanceBonus, true) });
		list.Add(new { name = "criticalHitDamage", text = ToText("criticalHitDamage", totalCriticalHitDamage, true) });
		list.Add(new { name = "airborneCriticalChance", text = ToText("airborneCriticalChance", totalAirborneCriticalChance, true) });
		list.Add(new { name = "burningCriticalChance", text = ToText("burningCriticalChance", totalBurningCriticalChance, true) });
		list.Add(new { name = "backstabCriticalChance", text = ToText("backstabCriticalChance", totalBackstabCriticalChance, true) });
		list.Add(new { name = "throwingWeaponCriticalChance", text = ToText("throwingWeaponCriticalChance", totalThrowingWeaponCriticalChance, true) });

		list.Add(new { name = "damageBonus", text = ToText("damageBonus", totalDamageBonus, true) });
		list.Add(new { name = "skillDamageBonus", text = ToText("skillDamageBonus", totalSkillDamageBonus, true) });
		list.Add(new { name = "meleeDamageBonus", text = ToText("meleeDamageBonus", totalMeleeDamageBonus, true) });
		list.Add(new { name = "projectileDamageBonus", text = ToText("projectileDamageBonus", totalProjectileDamageBonus, true) });
		list.Add(new { name = "explosionDamageBonus", text = ToText("explosionDamageBonus", totalExplosionDamageBonus, true) });
		list.Add(new { name = "explosionRadius", text = ToText("explosionRadius", totalExplosionRadius, true) });
		list.Add(new { name = "damageOverTimeDamageBonus", text = ToText("damageOverTimeDamageBonus", totalDamageOverTimeDamageBonus, true) });
		list.Add(new { name = "physicalDamageBonus", text = ToText("physicalDamageBonus", totalPhysicalDamageBonus, true) });
		list.Add(new { name = "fireDamageBonus", text = ToText("fireDamageBonus", totalFireDamageBonus, true) });
		list.Add(new { name = "iceDamageBonus", text = ToText("iceDamageBonus", totalIceDamageBonus, true) });
		list.Add(new { name = "lightningDamageBonus", text = ToText("lightningDamageBonus", totalLightningDamageBonus, true) });
		list.Add(new { name = "poisonDamageBonus", text = ToText("poisonDamageBonus", totalPoisonDamageBonus, true) });
		list.Add(new { name = "magicDamageBonus", text = ToText("magicDamageBonus", totalMagicDamageBonus, true) });
		list.Add(new { name = "swordDamageBonus", text = ToText("swordDamageBonus", totalSwordDamageBonus, true) });
		list.Add(new { name = "axeDamageBonus", text = ToText("axeDamageBonus", totalAxeDamageBonus, true) });
		list.Add(new { name = "piercingDamageBonus", text = ToText("piercingDamageBonus", totalPiercingDamageBonus, true) });
		list.Add(new { name = "spearDamageBonus", text = ToText("spearDamageBonus", totalSpearDamageBonus, true) });
		list.Add(new { name = "backstabDamageBonus", text = ToText("backstabDamageBonus", totalBackstabDamageBonus, true) });
		list.Add(new { name = "airDamageBonus", text = ToText("airDamageBonus", totalAirDamageBonus, true) });
		list.Add(new { name = "dotDamageBonus", text = ToText("dotDamageBonus", totalDOTDamageBonus, true) });
		list.Add(new { name = "artifactEffectBonus", text = ToText("artifactEffectBonus", totalArtifactEffectBonus, true) });
		list.Add(new { name = "throwingWeaponDamageBonus", text = ToText("throwingWeaponDamageBonus", totalThrowingWeaponDamageBonus, true) });
		list.Add(new { name = "bombDamageBonus", text = ToText("bombDamageBonus", totalBombDamageBonus, true) });
		list.Add(new { name = "championDamageBonus", text = ToText("championDamageBonus", totalChampionDamageBonus, true) });

		// Entries whose formatter returned empty, i.e. stats totalling exactly zero, are skipped.
		// The result ends with a newline whenever any line is present.
		foreach (var l in list) {
			if (l.text == string.Empty) {
				continue;
			}
			text += l.text + BR;
		}
		return text;
	}

	/// <summary>
	/// Same list-and-filter pattern as ToTextOffense, for block, dodge, reflection and resistance
	/// totals. There is no damage header, so an all-zero state returns an empty string.
	/// </summary>
	public string ToTextDefence() {
		string BR = "\n";
		string text = string.Empty;

		var list = Enumerable.Range(0, 0).Select(x => new { name = string.Empty, text = string.Empty }).ToList();

		// blockAmout is an int count shown without the percent format; the rest of this list are
		// fractions shown as percentages.
		list.Add(new { name = "blockAmout", text = ToText("blockAmout", totalBlockAmout, false) });
		list.Add(new { name = "blockChance", text = ToText("blockChance", totalBlockChance, true) });
		list.Add(new { name = "dodgeChance", text = ToText("dodgeChance", totalDodgeChance, true) });
		list.Add(new { name = "damageReflection", text = ToText("damageReflection", totalDamageReflection, true) });
		list.Add(new { name = "knockbackResist", text = ToText("knockbackResist", totalKnockbackResist, true) });
		list.Add(new { name = "damageResist", text = ToText("damageResist", totalDamageResist, true) });
		list.Add(new { name = "meleeResist", text = ToText("meleeResist", totalMeleeResist, true) });
		list.Add(new { name = "projectileResist", text = ToText("projectileResist", totalProjectileResist, true) });
		list.Add(new { name = "explosionResist", text = ToText("explosionResist", totalExplosionResist, true) });
		list.Add(new { name = "damageOverTimeResist", text = ToText("damageOverTimeResist", totalDamageOverTimeResist, true) });
		list.Add(new { name = "physicalResist", text = ToText("physicalResist", totalPhysicalResist, true) });
		list.Add(new { name = "fireResist", text = ToText("fireResist", totalFireResist, true) });
		list.Add(new { name = "iceResist", text = ToText("iceResist", totalIceResist, true) });
		list.Add(new { name = "lightningResist", text = ToText("lightningResist", totalLightningResist, true) });
		list.Add(new { name = "poisonResist", text = ToText("poisonResist", totalPoisonResist, true) });
		list.Add(new { name = "magicResist", text = ToText("magicResist", totalMagicResist, true) });

		foreach (var l in list) {
			if (l.text == string.Empty) {
				continue;
			}
			text += l.text + BR;
		}

		return text;
	}

	/// <summary>
	/// Life section built from totals. Unlike ToText, it lists totalHealthBonus but not maxHealth,
	/// and it leaves out lifeStealResist.
	/// </summary>
	public string ToTextLife() {
		string BR = "\n";
		string text = string.Empty;

		var list = Enumerable.Range(0, 0).Select(x => new { name = string.Empty, text = string.Empty }).ToList();

		list.Add(new { name = "healthBonus", text = ToText("healthBonus", totalHealthBonus, true) });
		// The three life-per totals are ints, shown as plain signed numbers such as +5.
		list.Add(new { name = "lifePerSecond", text = ToText("lifePerSecond", totalLifePerSecond, false) });
		list.Add(new { name = "lifePerKill", text = ToText("lifePerKill", totalLifePerKill, false) });
		list.Add(new { name = "lifePerHit", text = ToText("lifePerHit", totalLifePerHit, false) });
		list.Add(new { name = "lifeSteal", text = ToText("lifeSteal", totalLifeSteal, true) });
		list.Add(new { name = "healingBonus", text = ToText("healingBonus", totalHealingBonus, true) });
		list.Add(new { name = "healthGlobeHealingBonus", text = ToText("healthGlobeHealingBonus", totalHealthGlobeHealingBonus, true) });

		foreach (var l in list) {
			if (l.text == string.Empty) {
				continue;
			}
			text += l.text + BR;
		}

		return text;
	}

	/// <summary>
	/// Movement section, which also carries the proc and cooldown totals. movementSpeed and
	/// extraJump are shown as plain numbers and the rest with the P format.
	/// </summary>
	public string ToTextMovements() {
		string BR = "\n";
		string text = string.Empty;

		var list = Enumerable.Range(0, 0).Select(x => new { name = string.Empty, text = string.Empty }).ToList();

		list.Add(new { name = "movementSpeed", text = ToText("movementSpeed", totalMovementSpeed, false) });
		list.Add(new { name = "movementSpeedBonus", text = ToText("movementSpeedBonus", totalMovementSpeedBonus, true) });
		list.Add(new { name = "extraJump", text = ToText("extraJump", totalExtraJump, false) });
		list.Add(new { name = "jumpPowerBonus", text = ToText("jumpPowerBonus", totalJumpPowerBonus, true) });
		list.Add(new { name = "glide", text = ToText("glide", totalGlide, true) });
		list.Add(new { name = "trampleCount", text = ToText("trampleCount", totalTrampleCount, true) });
		list.Add(new { name = "headbuttCount", text = ToText("headbuttCount", totalHeadbuttCount, true) });
		list.Add(new { name = "procRateBonus", text = ToText("procRateBonus", totalProcRateBonus, true) });
		list.Add(new { name = "cooldownReduction", text = ToText("cooldownReduction", totalCooldownReduction, true) });
		list.Add(new { name = "cooldownSpeed", text = ToText("cooldownSpeed", totalCooldownSpeed, true) });

		foreach (var l in list) {
			if (l.text == string.Empty) {
				continue;
			}
			text += l.text + BR;
		}

		return text;
	}

	/// <summary>
	/// Find and experience totals, all formatted as percentages, so a totalGoldFind of 0.2 shows
	/// +20.00%.
	/// </summary>
	public string ToTextAdventure() {
		string BR = "\n";
		string text = string.Empty;

		var list = Enumerable.Range(0, 0).Select(x => new { name = string.Empty, text = string.Empty }).ToList();

		list.Add(new { name = "goldFind", text = ToText("goldFind", totalGoldFind, true) });
		list.Add(new { name = "globeFind", text = ToText("globeFind", totalGlobeFind, true) });
		list.Add(new { name = "itemFind", text = ToText("itemFind", totalItemFind, true) });
		list.Add(new { name = "battleXPBonus", text = ToText("battleXPBonus", totalBattleXPBonus, true) });
		list.Add(new { name = "xpBonus", text = ToText("xpBonus", totalXPBonus, true) });

		foreach (var l in list) {
			if (l.text == string.Empty) {
				continue;
			}
			text += l.text + BR;
		}

		return text;
	}

	/// <summary>
	/// Full listing that, unlike the section builders, reads this state's own fields for most
	/// entries, so it shows what this one state holds rather than the character's sums.
	/// healingBonus, throwingWeaponCriticalChance and championDamageBonus read the totals. Each
	/// line ends with a newline.
	/// </summary>
	public string ToText(string separator = "") {
		separator = "\n";
		string text = string.Empty;

		var list = Enumerable.Range(0, 0).Select(x => new { name = string.Empty, text = string.Empty }).ToList();

		// Health entries are queued here but appear after the damage line, because the queued list
		// is written out only at the end.
		list.Add(new { name = "maxHealth", text = ToText("maxHealth", maxHealth, false) });
		list.Add(new { name = "healthBonus", text = ToText("healthBonus", healthBonus, true) });
		list.Add(new { name = "lifePerSecond", text = ToText("lifePerSecond", lifePerSecond, false) });
		list.Add(new { name = "lifePerKill", text = ToText("lifePerKill", lifePerKill, false) });
		list.Add(new { name = "lifePerHit", text = ToText("lifePerHit", lifePerHit, false) });
		list.Add(new { name = "lifeSteal", text = ToText("lifeSteal", lifeSteal, true) });
		list.Add(new { name = "healing", text = ToText("healing", healing, false) });
		list.Add(new { name = "healingBonus", text = ToText("healingBonus", totalHealingBonus, true) });
		list.Add(new { name = "healthGlobeHealingBonus", text = ToText("healthGlobeHealingBonus", healthGlobeHealingBonus, true) });

		// Written straight into text before any queued entry, so the damage range is the first
		// line of the result when maxDamage is nonzero.
		if (maxDamage != 0) {
			text += Singleton<GameManager>.instance.GetText("state_damage") + " " + minDamage + " - " + maxDamage;
			text += separator;
		}

		list.Add(new { name = "multiAttackChance", text = ToText("multiAttackChance", multiAttackChance, true) });
		list.Add(new { name = "criticalHitChance", text = ToText("criticalHitChance", criticalHitChance, true) });
		list.Add(new { name = "criticalHitChanceBonus", text = ToText("criticalHitChanceBonus", criticalHitChanceBonus, true) });
		list.Add(new { name = "criticalHitDamage", text = ToText("criticalHitDamage", criticalHitDamage, true) });
		list.Add(new { name = "airborneCriticalChance", text = ToText("airborneCriticalChance", airborneCriticalChance, true) });
		list.Add(new { name = "burningCriticalChance", text = ToText("burningCriticalChance", burningCriticalChance, true) });
		list.Add(new { name = "backstabCriticalChance", text = ToText("backstabCriticalChance", backstabCriticalChance, true) });
		list.Add(new { name = "throwingWeaponCriticalChance", text = ToText("throwingWeaponCriticalChance", totalThrowingWeaponCriticalChance, true) });

		list.Add(new { name = "blockAmout", text = ToText("blockAmout", blockAmout, false) });
		list.Add(new { name = "blockChance", text = ToText("blockChance", blockChance, true) });
		list.Add(new { name = "dodgeChance", text = ToText("dodgeChance", dodgeChance, true) });
		list.Add(new { name = "damageReflection", text = ToText("damageReflection", damageReflection, true) });

		list.Add(new { name = "movementSpeed", text = ToText("movementSpeed", movementSpeed, false) });
		list.Add(new { name = "movementSpeedBonus", text = ToText("movementSpeedBonus", movementSpeedBonus, true) });
		list.Add(new { name = "jumpPower", text = ToText("jumpPower", jumpPower, true) });
		list.Add(new { name = "extraJump", text = ToText("extraJump", extraJump, false) });
		list.Add(new { name = "jumpPowerBonus", text = ToText("jumpPowerBonus", jumpPowerBonus, true) });
		list.Add(new { name = "glide", text = ToText("glide", glide, true) });

		list.Add(new { name = "knockbackResist", text = ToText("knockbackResist", knockbackResist, true) });

		list.Add(new { name = "goldFind", text = ToText("goldFind", goldFind, true) });
		list.Add(new { name = "globeFind", text = ToText("globeFind", globeFind, true) });
		list.Add(new { name = "itemFind", text = ToText("itemFind", itemFind, true) });

		list.Add(new { name = "backstabDamageBonus", text = ToText("backstabDamageBonus", backstabDamageBonus, true) });

		list.Add(new { name = "damageBonus", text = ToText("damageBonus", damageBonus, true) });
		list.Add(new { name = "damageResist", text = ToText("damageResist", damageResist, true) });
		list.Add(new { name = "skillDamageBonus", text = ToText("skillDamageBonus", skillDamageBonus, true) });
		list.Add(new { name = "meleeDamageBonus", text = ToText("meleeDamageBonus", meleeDamageBonus, true) });
		list.Add(new { name = "meleeResist", text = ToText("meleeResist", meleeResist, true) });
		list.Add(new { name = "projectileDamageBonus", text = ToText("projectileDamageBonus", projectileDamageBonus, true) });
		list.Add(new { name = "projectileResist", text = ToText("projectileResist", projectileResist, true) });
		list.Add(new { name = "explosionDamageBonus", text = ToText("explosionDamageBonus", explosionDamageBonus, true) });
		list.Add(new { name = "explosionResist", text = ToText("explosionResist", explosionResist, true) });
		list.Add(new { name = "explosionRadius", text = ToText("explosionRadius", explosionRadius, true) });
		list.Add(new { name = "damageOverTimeDamageBonus", text = ToText("damageOverTimeDamageBonus", damageOverTimeDamageBonus, true) });
		list.Add(new { name = "damageOverTimeResist", text = ToText("damageOverTimeResist", damageOverTimeResist, true) });
		list.Add(new { name = "physicalDamageBonus", text = ToText("physicalDamageBonus", physicalDamageBonus, true) });
		list.Add(new { name = "physicalResist", text = ToText("physicalResist", physicalResist, true) });
		list.Add(new { name = "magicDamageBonus", text = ToText("magicDamageBonus", magicDamageBonus, true) });
		list.Add(new { name = "magicResist", text = ToText("magicResist", magicResist, true) });
		list.Add(new { name = "poisonDamageBonus", text = ToText("poisonDamageBonus", poisonDamageBonus, true) });
		list.Add(new { name = "poisonResist", text = ToText("poisonResist", poisonResist, true) });
		list.Add(new { name = "fireDamageBonus", text = ToText("fireDamageBonus", fireDamageBonus, true) });
		list.Add(new { name = "fireResist", text = ToText("fireResist", fireResist, true) });
		list.Add(new { name = "iceDamageBonus", text = ToText("iceDamageBonus", iceDamageBonus, true) });
		list.Add(new { name = "iceResist", text = ToText("iceResist", iceResist, true) });
		list.Add(new { name = "lightningDamageBonus", text = ToText("lightningDamageBonus", lightningDamageBonus, true) });
		list.Add(new { name = "lightningResist", text = ToText("lightningResist", lightningResist, true) });
		list.Add(new { name = "swordDamageBonus", text = ToText("swordDamageBonus", swordDamageBonus, true) });
		list.Add(new { name = "axeDamageBonus", text = ToText("axeDamageBonus", axeDamageBonus, true) });
		list.Add(new { name = "piercingDamageBonus", text = ToText("piercingDamageBonus", piercingDamageBonus, true) });
		list.Add(new { name = "spearDamageBonus", text = ToText("spearDamageBonus", spearDamageBonus, true) });
		list.Add(new { name = "airDamageBonus", text = ToText("airDamageBonus", airDamageBonus, true) });
		list.Add(new { name = "dotDamageBonus", text = ToText("dotDamageBonus", dotDamageBonus, true) });
		list.Add(new { name = "artifactEffectBonus", text = ToText("artifactEffectBonus", artifactEffectBonus, true) });
		list.Add(new { name = "throwingWeaponDamageBonus", text = ToText("throwingWeaponDamageBonus", throwingWeaponDamageBonus, true) });
		list.Add(new { name = "bombDamageBonus", text = ToText("bombDamageBonus", bombDamageBonus, true) });
		list.Add(new { name = "championDamageBonus", text = ToText("championDamageBonus", totalChampionDamageBonus, true) });
		list.Add(new { name = "procCoefficient", text = ToText("procCoefficient", procCoefficient, true) });
		list.Add(new { name = "procRateBonus", text = ToText("procRateBonus", procRateBonus, true) });
		list.Add(new { name = "cooldown", text = ToText("cooldown", cooldown, true) });
		list.Add(new { name = "cooldownReduction", text = ToText("cooldownReduction", cooldownReduction, true) });
		list.Add(new { name = "cooldownSpeed", text = ToText("cooldownSpeed", cooldownSpeed, true) });
		list.Add(new { name = "battleXPBonus", text = ToText("battleXPBonus", battleXPBonus, true) });
		list.Add(new { name = "xpBonus", text = ToText("xpBonus", xpBonus, true) });
		list.Add(new { name = "reviveChance", text = ToText("reviveChance", reviveChance, true) });
		list.Add(new { name = "reviveHealth", text = ToText("reviveHealth", reviveHealth, true) });
		list.Add(new { name = "trampleCount", text = ToText("trampleCount", trampleCount, true) });
		list.Add(new { name = "headbuttCount", text = ToText("headbuttCount", headbuttCount, true) });
		list.Add(new { name = "itemEffectBonus", text = ToText("itemEffectBonus", itemEffectBonus, true) });
		list.Add(new { name = "itemMagnetRadius", text = ToText("itemMagnetRadius", itemMagnetRadius, true) });
		list.Add(new { name = "itemMagnetPower", text = ToText("itemMagnetPower", itemMagnetPower, true) });

		// Appends each nonempty entry in queue order, each followed by the newline. The output
		// runs: damage line, health group, crit group, block, movement, knockback resist, finds,
		// then the damage bonuses and the rest.
		foreach (var l in list) {
			if (l.text == string.Empty) {
				continue;
			}
			text += l.text + separator;
		}

		return text;
	}
};
