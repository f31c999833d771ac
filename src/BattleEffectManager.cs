using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The pictures shown on characters for their state effects (burning, poison, a champion's aura
/// ...): one entry per state name, naming the pooled sprite object to spawn and how to dress it.
/// States without an entry show nothing.
/// </summary>
public class BattleEffectManager : MonoBehaviour
{
	[Serializable]
	public class EffectData
	{
		/// <summary>
		/// The name of the state the picture is for.
		/// </summary>
		public string effectName;
		public string spawnName = "BattleEffectSprite";
		public SpriteSetting spriteSetting;
	}

	/// <summary>
	/// Sprite, or animation clip when one is named, with colour and scale.
	/// </summary>
	[Serializable]
	public class SpriteSetting
	{
		public string spriteName;
		public string animationName;
		public Color color = Color.white;
		public Vector3 scale = Vector3.one;

		public void SetSprite(BattleEffectSprite effectSprite)
		{
			if (effectSprite == null)
			{
				return;
			}

			if (!string.IsNullOrEmpty(spriteName))
			{
				effectSprite.sprite.SetSprite(spriteName);
			}
			if (!string.IsNullOrEmpty(animationName) && effectSprite.animator != null)
			{
				effectSprite.animator.Play(animationName);
			}
			effectSprite.sprite.color = color;
			effectSprite.sprite.scale = scale;
		}
	}

	public List<EffectData> effects = new List<EffectData>();

	public EffectData GetEffectByEffectName(string effectName)
	{
		return effects.Find(e => e.effectName == effectName);
	}

	/// <summary>
	/// Spawns the entry's sprite object at the character, marked with the entry's state; null when
	/// the pool has no such object.
	/// </summary>
	public BattleEffectSprite CreateBattleEffectSprite(BattleStateEffect battleStateEffect, EffectData effectData)
	{
		SpawnObject spawnObject = Singleton<SpawnManager>.instance.Spawn(effectData.spawnName);
		if (spawnObject == null)
		{
			return null;
		}

		BattleEffectSprite effectSprite = spawnObject.GetComponent<BattleEffectSprite>();
		effectSprite.stateName = effectData.effectName;
		effectSprite.transform.position = battleStateEffect.transform.position;
		return effectSprite;
	}

	/// <summary>
	/// Shows the state's picture on the character and registers it there.
	/// </summary>
	public void AddBattleEffect(BattleStateEffect battleStateEffect, CharacterState state)
	{
		EffectData effectData = GetEffectByEffectName(state.name);
		if (effectData == null)
		{
			return;
		}

		BattleEffectSprite effectSprite = CreateBattleEffectSprite(battleStateEffect, effectData);
		if (effectSprite == null)
		{
			return;
		}

		effectData.spriteSetting.SetSprite(effectSprite);
		battleStateEffect.AddEffect(state.name, effectSprite);
	}
}
