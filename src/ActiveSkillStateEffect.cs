/*
 * On each use of the linked skill, applies a state looked up once by name at start to the user, to
 * the closest enemy, or to every enemy not in a spawn behavior. The character receiving the state
 * is also passed as its source.
 */
using UnityEngine;
using System;
using System.Linq;

public class ActiveSkillStateEffect : MonoBehaviour {
	public ActiveSkill activeSkill;
	public string stateName;
	public CharacterState state;

	public bool meleeEffect;
	public bool enemyTargeting;
	public bool allEnemy;

	void Start () {
		activeSkill.OnUseSkill += HandleOnUseSkill;
		state = Singleton<BattleManager>.instance.stateData.GetSkillData(stateName);
	}

	void Update () {
	
	}

	void HandleOnUseSkill (CharacterBehavior obj, Vector2 axis)
	{
		if(enemyTargeting)
		{
			if(allEnemy)
			{
				// Enemies whose current behavior event contains spawn are skipped, and ToList
				// copies the filtered set before the state is applied.
				Singleton<BattleManager>.instance.enemys
					.Where(e => !e.battleBehaviour.currentBehaviorEvent.Contains("spawn"))
					.ToList()
					.ForEach(e => {
						ApplyState(e);
					});
			}else{
				CharacterBehavior target = BattleManager.SearchClosestEnemy();
				// If no enemy is found, nothing is applied.
				if(target != null) ApplyState(target);
			}
		}else{
			ApplyState(obj);
		}
	}

	void ApplyState(CharacterBehavior characterBehavior)
	{
		BattleManager.AddStateEffect(characterBehavior, state, characterBehavior, meleeEffect);
	}
}
