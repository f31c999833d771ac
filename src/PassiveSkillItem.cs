/*
 * Gathers every PassiveSkill in its children, inactive ones included, on Awake, and hands each one
 * the given character when Initialize is called, so Initialize must come after Awake.
 */
using UnityEngine;
using System.Collections.Generic;

public class PassiveSkillItem : MonoBehaviour {
    public List<PassiveSkill> skills;

    void Awake () {
        skills = new List<PassiveSkill>(GetComponentsInChildren<PassiveSkill>(true));
	}
	
	void Start () {
	
	}
	
	void Update () {
	
	}

	public void Initialize(CharacterBehavior characterBehavior) {
		skills.ForEach(s=>{
			s.Initialize(characterBehavior);
		});
	}
}
