/*
 * Keeps a visual effect sprite for each state on a character. State add and remove events, plus a
 * delayed sweep after enabling, ask the battle effect manager for effects, and entries enter the
 * list through the public AddEffect. Each frame, missing or recycled sprites are rebuilt and moved
 * to the character; each physics step drops entries whose state is gone, and death or disabling
 * removes them all.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BattleStateEffect : MonoBehaviour {

	public CharacterBehavior characterBehavior;

	public List<Effect> effects;

	void Start()
	{
		this.effects = new List<Effect>();

		this.characterBehavior.OnAddState += HandleOnAddState;
		this.characterBehavior.OnRemoveState += HandleOnRemoveState;

		this.characterBehavior.OnDead += HandleOnDead;
	}

	void HandleOnDead()
	{
		RemoveAllEffects();
	}

	void HandleOnRemoveState (CharacterState state)
	{
		this.RemoveEffect(state.name);
	}

	void HandleOnAddState (CharacterState state)
	{
		this.AddEffect(state);
	}
		
	void OnEnable()
	{
		// Cancels any pending sweep so re-enabling schedules only one, 0.1 seconds later, to add
		// effects for states the character already has.
		if(IsInvoking("UpdateEffect"))
			CancelInvoke("UpdateEffect");
		Invoke("UpdateEffect", 0.1f);
	}

	void OnDisable()
	{
		this.RemoveAllEffects();
	}

	void Update()
	{
		this.UpdateSprite();
		if(this.characterBehavior.isDead)
		{
			this.RemoveAllEffects();
			return;
		}

		effects.ForEach(e =>
		{
			e.sprite.transform.position = this.transform.position;
		});
	}

	void FixedUpdate()
	{
		this.CheckRemove();
	}

	void UpdateSprite()
	{
		foreach (Effect effect in this.effects)
		{
			// A sprite whose spawn object has been disabled was recycled, so a new one is built
			// from the effect data of the same name.
			if(effect.sprite == null || !effect.sprite.spawnObject.isEnabled)
			{
				effect.sprite = null;
				var effectData = BattleManager.battleEffectManager.GetEffectByEffectName(effect.name);
				effect.sprite = BattleManager.battleEffectManager.CreateBattleEffectSprite(this, effectData);
                effectData.spriteSetting.SetSprite(effect.sprite);
			}
		}
	}

	void UpdateEffect()
	{
		foreach (StateEffect effect in this.characterBehavior.effects)
		{
			this.AddEffect(effect.state);
		}
	}

	public void AddEffect(string effectName, BattleEffectSprite effectSprite)
	{
		this.effects.Add(new BattleStateEffect.Effect() { name = effectName, sprite = effectSprite, battleStateEffect = this });
	}

	void AddEffect(CharacterState state)
	{
		if(this.characterBehavior.isDead)
			return;

		// One entry per state name; duplicates are ignored.
		if(this.effects.Exists(e => e.name == state.name))
			return;

		BattleManager.battleEffectManager.AddBattleEffect(this, state);

	}

	void CheckRemove()
	{
		this.effects.RemoveAll(_RemoveEffect);
	}

	void RemoveAllEffects()
	{
		if(this.effects.Count == 0)
			return;
		
		this.effects.ForEach(e =>
        {
			e.Remove();
		});
        
		this.effects.Clear();
	}

	static bool _RemoveEffect(Effect effect)
	{
		// Static so RemoveAll can take it as a method group; it despawns the sprite as a side
		// effect and returns true so the entry is dropped.
		bool hasEffect = effect.battleStateEffect.characterBehavior.effectsNames.Exists(e => e == effect.sprite.stateName);
		if(!hasEffect)
		{
			effect.Remove();
			return true;
		}

		return false;
	}

	public void RemoveEffect(string effectName)
	{
		Effect effect = this.effects.Find(e => e.name == effectName);
		if(effect == null)
			return;

		effect.Remove();
		this.effects.Remove(effect);
	}

	[System.Serializable]
	public class Effect {
		public string name;
		public BattleEffectSprite sprite;
		public BattleStateEffect battleStateEffect;

		public void Remove()
		{
            this.sprite.Remove();
            this.sprite.spawnObject.Despawn();
		}
	}
}
