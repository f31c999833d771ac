/*
 * Keeps at most one spawned Flail per character. With autoStart it starts one after a random delay
 * on each enable; otherwise it starts one on each skill use. Update forgets the flail once its
 * object deactivates, which lets the next start spawn a new one.
 */
using UnityEngine;

public class SkillFlail : MonoBehaviour {

	[SerializeField]
	ActiveSkill activeSkill;
	[SerializeField]
	bool autoStart;
	[SerializeField]
	Flail flail;

	[SerializeField]
	CharacterState state;
	[SerializeField]
	string stateName;
	[SerializeField]
	CharacterBehavior characterBehavior;

	void OnEnable() {
		if(autoStart) {
			// Invoke finds the method by its string name, so renaming StartFlail would silently
			// stop the auto start.
			float time = Random.Range(0.1f, 1.5f);
			Invoke("StartFlail", time);
		}

		// Cleared on enable so a reused component does not keep pointing at an old flail.
		flail = null;
	}

	void Start() {
		state = Singleton<BattleManager>.instance.stateData.GetSkillData(stateName);

		if(activeSkill != null) {
			characterBehavior = activeSkill.characterBehavior;
		}

		if(!autoStart) {
			if(activeSkill != null) {
				activeSkill.OnUseSkill += HandleOnUseSkill;
			}
		}
	}

	void HandleOnUseSkill (CharacterBehavior arg1, Vector2 arg2)
	{
		StartFlail();
	}
	
	void Update () {
		if(flail == null) {
			return;
		}

		if(!flail.gameObject.activeSelf) {
			flail = null;
		}
	}

	void StartFlail() {
		if(flail != null) {
			return;
		}

		var obj = Singleton<SpawnManager>.instance.Spawn("Flail", null, null);
		flail = obj.GetComponent<Flail>();

		// With no characterBehavior the flail is spawned but never started.
		if(characterBehavior != null) {
			flail.StartFlail(characterBehavior, state);
		}
	}

}
