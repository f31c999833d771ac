/*
 * Tracks one status effect that a CharacterState applies to a target character. Start fills the
 * fields through SetEffect, which also adds the state to the target's effect or melee-effect list.
 * After that, each Update call asks the target to apply damage over time and advances an optional
 * expiry timer. Remove runs once; it takes the state off the same list and detaches the effect
 * from the target.
 */
using System;
using UnityEngine;

[Serializable]
public class StateEffect {
	
	public string name;
	public CharacterState state;
	
	public bool useTimer;
	public Timer timer;
	public Timer delay;
	
	public bool meleeEffect;
	public bool isEnabled;
	
	public CharacterBehavior target {
		get;private set;
	}
	
	public CharacterBehavior source {
		get;private set;
	}

	/// <summary>
	/// Sets isEnabled before SetEffect, and SetEffect sets it again at its end.
	/// </summary>
	public void Start(CharacterBehavior target, CharacterState state, CharacterBehavior source, bool meleeEffect)
	{
		name = state.name;
		
		isEnabled = true;
		
		SetEffect(target, state, source, meleeEffect);
	}
	
	public void Update()
	{
		// A removed effect does nothing, even if a caller still holds it and keeps calling Update.
		if(!isEnabled) {
			return;
		}

		DamageOverTime();

		if(useTimer) {
			timer.UpdateTimer();
			if(timer.isFinished) {
				Remove();
			}
		}
	}
	
	/// <summary>
	/// Restarts the expiry from the full duration. When state.time was 0 no timer exists, so this
	/// does nothing.
	/// </summary>
	public void RefreshTimer() {
		if(useTimer) {
			timer.StartTimer();
		}
	}
	
	public void Remove() {

		// Guard so a second Remove call does not detach the effect twice.
		if(!isEnabled) {
			return;
		}

		isEnabled = false;
		
		RemoveEffect();
		target.effects.Remove(this);
	}
	
	private void DamageOverTime()
	{
		if(!state.dot) {
			return;
		}
		
		// Runs on every enabled Update, so the target receives this effect once per frame. How
		// often damage is actually dealt depends on AddDamageOverTime.
		target.AddDamageOverTime(this);
	}
	
	private void SetEffect(CharacterBehavior target, CharacterState state, CharacterBehavior source, bool meleeEffect) 
	{
		this.source = source;
		this.state = state;
		this.target = target;
		this.meleeEffect = meleeEffect;
		// A state time of 0 means the effect has no expiry and lasts until Remove is called.
		if(state.time != 0)
		{
			useTimer = true;
			timer = new Timer();
			timer.time = state.time;
			timer.StartTimer();
		}
		
		// The delay timer gets its length from state.delay but is not started here.
		delay = new Timer();
		delay.time = state.delay;
		
		AddEffect();
		
		isEnabled = true;
	}
	
	private void AddEffect() {
		// RemoveEffect uses this same flag, so an effect always leaves the list it was added to.
		if(this.meleeEffect) {
			target.state.meleeEffect.Add(state);
		}
		else {
			target.state.effect.Add(state);
		}
	}
	
	private void RemoveEffect() {
		if(this.meleeEffect) {
			target.state.meleeEffect.Remove(state);
		}
		else {
			target.state.effect.Remove(state);
		}
	}
}
