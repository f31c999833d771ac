using UnityEngine;

/// <summary>
/// A character's weapon collider: whoever it touches is hit for its owner (CharacterColliderEvent
/// finds it by the "Weapons" material). Switching to the invincible layer stops it hitting, the
/// normal layer is the one it started on.
/// </summary>
public class BattleWeapon : MonoBehaviour
{
	public CharacterBehavior characterBehavior;
	public BattleManager.AttackType attackType;

	/// <summary>
	/// A mirage's weapon neither heals its owner on hit nor pushes it back.
	/// </summary>
	public bool isMirage;

	public tk2dSprite sprite;
	public WeaponSwing swing;

	private int normalLayer;

	void Awake()
	{
		normalLayer = gameObject.layer;
	}

	public void SetInvincibleLayer()
	{
		gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
	}

	public void SetNormalLayer()
	{
		gameObject.layer = normalLayer;
	}

	/// <summary>
	/// A sword hit draws a slash where the weapon is.
	/// </summary>
	public void HitWeapon()
	{
		if (attackType == BattleManager.AttackType.Sword)
		{
			BattleManager.battleEffectFactory.SetSwordSlashEffect(transform.position);
		}
	}
}
