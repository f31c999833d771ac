/*
 * Drives one skill slot on the HUD each frame, for the entry skillID in the character's
 * activeSkills list. It shows the button glyph bound to the slot's input and the skill icon from
 * state data. It also shows a counter text for item stock or charges, a timer or charge gauge with
 * counter pips, and a cooldown overlay. The overlay and the skillActive marker follow the cooldown
 * or resource state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class UICharacterSkill : MonoBehaviour {
	
	[SerializeField]
	private CharacterBehavior character;
	
	[SerializeField]
	private GameObject skillGroup;
	
	[SerializeField]
	private tk2dSprite cooldownBarSprite;

	[SerializeField]
	private GameObject skillActive;
	
	[SerializeField]
	private tk2dSprite icon;
	
	[SerializeField]
	private UITextMesh itemCounter;
		
	
	[SerializeField]
	private int skillID;
	
	[SerializeField]
	private tk2dUIProgressBar skillGauge;
	
	[SerializeField]
	private List<GameObject> skillCounterObjects;
	
	/// <summary>
	/// Number of leading skillCounterObjects to show. It is overwritten from chargePower, or reset
	/// to 0, only when skillGauge is assigned.
	/// </summary>
	[SerializeField]
	private int skillCounter;
	
	/// <summary>
	/// Flips the overlay, so the bar shows elapsed progress instead of what remains.
	/// </summary>
	[SerializeField]
	private bool inverse;
	

	[SerializeField]
	private tk2dSprite buttonSprite;
	
	// Use this for initialization
	void Start () {
	}
	
	// Update is called once per frame
	void Update () {
		DoSetUI();
	}
	
	float cooldownBar {
		set {
			// Scales the sprite equally in x and y. With inverse set, a value of 0.3 becomes 0.7.
			float val = value;
			if(inverse) {
				val = 1f - value;
			}
			cooldownBarSprite.scale = new Vector3(val,val,1);
		}
	}
	
	
	//해당 클래스 스킬의 ui처리.
	private void DoSetUI() 
	{			
		// Input bindings are looked up by one-based name, so skillID 0 reads "Skill1". Only the
		// first bound key picks the glyph.
		List<KeyCode> keyCode = UIButtonGuide.GetKeyCodes("Skill" + (skillID + 1));
		if(keyCode.Count != 0) {
			UIButtonGuide.ButtonSprite sprite = UIManager.buttonGuid.GetButtonSprite(keyCode[0]);
			
			if(sprite != null) {
				buttonSprite.SetSprite(sprite.sprite);
			}
			
		}
		
		// Slots with no matching skill stop here, after the glyph update. This method never
		// deactivates skillGroup.
		if(skillID >= character.activeSkills.Count) {
			return;
		}
		
		
		skillGroup.SetActive(true);
		
		//해당 스킬 가져오기.
		ActiveSkill skill = character.activeSkills[skillID];
		CharacterState state = Singleton<PlayerManager>.instance.stateData.GetSkillData(skill.mainStateName);
		
		
		
		//아이템 체크
		if(skill.useItem.useItem && skill.useItem.itemID != -1) {
			bool exists = Singleton<ItemManager>.instance.itemInventory.Exists(skill.useItem.itemID);
			
			if(exists) {
				int itemCount = Singleton<ItemManager>.instance.itemInventory.Count(skill.useItem.itemID);
				itemCounter.textMesh.text = (string.Empty) + itemCount;
			}
			else {
				itemCounter.textMesh.text = "0";
			}
			
		}
		else if(skill.maxResource > 1) {
			itemCounter.textMesh.text = (string.Empty) + skill.resource + "/" + skill.maxResource;
		}
		else {
			itemCounter.textMesh.text = string.Empty;
		}
		
		
		if(skillGauge != null) {
			skillGauge.gameObject.SetActive(false);
			// The timer gauge shows the remaining fraction, 1 − t. An auto-charge skill then
			// overrides it with charge progress and sets the pip count from chargePower.
			if(skill.timerGauge && !skill.time.isFinished) {
				skillGauge.gameObject.SetActive(true);
				skillGauge.Value = 1f - skill.time.t;
			} 
			if(skill.autoCharge) {
				skillGauge.gameObject.SetActive(true);
				skillGauge.Value = skill.chargeTime.t;
				skillCounter = skill.chargePower;
			}
			else {
				skillCounter = 0;
			}
		}
		
		// Lights the first skillCounter objects by list index and hides the rest.
		foreach(var item in skillCounterObjects.Select((gameObject, index) => new { gameObject, index})) 
		{
			if(item.index < skillCounter) {
				item.gameObject.SetActive(true);
			}
			else {
				item.gameObject.SetActive(false);
			}
		}
		
		if(state != null) {
			// An empty sprite name or missing state data falls back to the "icon_artifact" icon.
			if(state.sprite != string.Empty) {
				icon.SetSprite(state.sprite);
			}
			else {
				icon.SetSprite("icon_artifact");
			}
		}
		else {
			icon.SetSprite("icon_artifact");
		}
		
		
		// Skills with no resource never show the overlay.
		if(skill.maxResource == 0) {
			cooldownBar = 0f;
		}
		else {
			float cooldown = 0f;
			
			// While cooling down, the overlay shrinks as the cooldown progresses. Otherwise it
			// reflects the missing resource, 1 − resourceValue.
			if(skill.isCoolDown) {
				cooldown = 1f - skill.cooldown.t;
			}
			else {
				cooldown = 1f - skill.resourceValue;
			}
			cooldown = CustomUtility.Limit(cooldown, 0, 1f);
			cooldownBar = cooldown;
			
			
			if(!skill.isCoolDown) {
				skillActive.SetActive(true);
			}
			else {
				skillActive.SetActive(false);
			}
			
		}
	}
}
