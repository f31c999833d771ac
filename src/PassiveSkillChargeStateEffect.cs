/*
 * Every frame, keeps the owner's state in step with the linked active skill's charge level: the
 * state at index chargePower is applied with a proc chance and the other listed states are
 * removed. Start resolves stateNames into states in order, so index i matches charge level i.
 * Trigger items and a cooldown delay gate each attempt.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class PassiveSkillChargeStateEffect : PassiveSkill {
	public ActiveSkill activeSkill;

	public float procCoefficient;

	public CharacterState state;
	public List<string> stateNames;
	public List<CharacterState> states;

	public bool meleeEffect;

	public List<TriggerItem> triggerItems;

	[Serializable]
	public class TriggerItem
	{
		public bool inverseTriggerItem;
		public int triggerItemID = -1;

		public bool isActivated{ get{
				if(triggerItemID <= -1) return true;
				bool isActivated = Singleton<ItemManager>.instance.itemInventory.Exists(triggerItemID);
				if(inverseTriggerItem)
				{
					return !isActivated;
				}
				return isActivated;
			}}
	}

	public bool isTriggerItemActivated{ get{
			if(triggerItems.Count == 0) return true;
			foreach(TriggerItem triggerItem in triggerItems)
			{
				if(!triggerItem.isActivated) return false;
			}
			return true;
		}}

	public Timer delay;

	void Start () {
		stateNames.ForEach(n => {
			states.Add(Singleton<BattleManager>.instance.stateData.GetSkillData(n));
		});
	}

	void OnDestroy ()
	{
	
	}

	void OnEnable ()
	{
		time.StartTimer();
	}

	void Update () {
		time.UpdateTimer();
		delay.UpdateTimer();
		DoSetState(null);
	}

	void DoSetState(CharacterBehavior target)
	{
		if(activeSkill == null) return;
		if(!isTriggerItemActivated) return;

		if(delay.time != 0)
		{
			if(!delay.isFinished) return;
			delay.StartTimer();
		}

		// chargePower indexes states directly, so 2 selects the state of the third name; a null
		// entry skips the frame.
		state = states[activeSkill.chargePower];
		if(state == null) return;

		// Every list entry except the selected state is removed from the owner before the roll.
		states.FindAll(s => s != state).ForEach(r => {
			BattleManager.RemoveAllStateEffect(characterBehavior, r);
		});


		// The chance works as in the attack variant: the base plus the state's coefficient, scaled
		// up by the owner's proc bonus.
		float procRate = procCoefficient;
		procRate += state.procCoefficient;
		float procRateRate = procRate * characterBehavior.state.totalProcRateBonus;
		if(UnityEngine.Random.value <= procRate + procRateRate)
		{
			BattleManager.AddStateEffect(characterBehavior, state, characterBehavior, meleeEffect);
		}
	}
}
