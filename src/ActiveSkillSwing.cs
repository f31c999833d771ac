/*
 * Drives a weapon swing from the linked skill: using the skill releases a held swing or starts a
 * new one, releasing the skill lets go of a hold when startHold is set, and the swing's enabled
 * flag follows the skill every frame.
 */
using UnityEngine;

public class ActiveSkillSwing : MonoBehaviour {
	public ActiveSkill activeSkill;
	public WeaponSwing weaponSwing;

	public bool switchHold;
	public bool startHold = true;

	void Start () {
		activeSkill.OnUseSkill += HandleOnUseSkill;
		activeSkill.OnReleaseSkill += HandleOnReleaseSkill;
	}

	void Update () {
		weaponSwing.isEnabled = activeSkill.isEnabled;
	}

	void HandleOnUseSkill (CharacterBehavior obj, Vector2 axis)
	{
		if(weaponSwing)
		{
			if(weaponSwing.isHold)
			{
				weaponSwing.Release();
			}else{
				weaponSwing.Swing(false);
			}
			return;
		}
		weaponSwing.Swing(false);
	}

	void OnStartHoldSkill (CharacterBehavior obj, Vector2 axis)
	{

	}

	void HandleOnReleaseSkill (CharacterBehavior obj, Vector2 axis)
	{
		if(startHold) weaponSwing.Release();
	}
}
