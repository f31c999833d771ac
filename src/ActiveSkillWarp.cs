/*
 * Teleports a character when the linked skill is used or when Warp is called directly. Warp
 * computes a target from the chosen WarpType, applies an offset that depends on facing, and clamps
 * the result to the field. With a zero delay it then moves the character at once; otherwise it
 * hides the character on invincible layers without gravity until Update sees the timer finish. The
 * warp flag blocks overlapping warps and is cleared only in SetWarpPosition, and OnWarp listeners
 * fire at the start of each warp.
 */
using UnityEngine;

public class ActiveSkillWarp : MonoBehaviour {
	public ActiveSkill activeSkill;
	public WarpType warpType;

	public Vector3 warpValue;
	public Vector3 offset;
	public Vector2 defaultAxis;

	public Timer delay;

	public CharacterBehavior characterBehavior;

	/// <summary>
	/// Destination being built, seeded with the character's position so that any axis turned off by
	/// x or y keeps its current value.
	/// </summary>
	[SerializeField] Vector3 warpPosition;

	public string warpSound;
	
	/// <summary>
	/// x and y choose which axes of the computed target are written to the destination.
	/// </summary>
	public bool x = true;

	public bool y = true;

	[SerializeField] bool warp;

	public bool useDamage;
	public int useDamageIntValue;
	public float useDamageFloatValue;

	public Vector3 anotherDimension;

	public System.Action OnWarp;

	public enum WarpType
	{
		Absolute,
		Axis,
		ClosestEnemy,
		FarthestEnemy,
		EnemySelectAxis,
		FieldSelectAxis
	}

	void Start () {
		if(activeSkill != null)
		{
			activeSkill.OnUseSkill += HandleOnUseSkill;
		}
	}

	void OnDestroy ()
	{
		if(activeSkill != null)
		{
			activeSkill.OnUseSkill -= HandleOnUseSkill;
		}
	}

	void OnDisable ()
	{
		characterBehavior.characterSprite.SetNormalLayer();
		characterBehavior.battleWeapon.SetNormalLayer();
		characterBehavior.characterSprite.isVisible = true;
		characterBehavior.isWarp = false;
		// A delayed warp under way gives gravity back while disabled and takes it again on enable,
		// where Update carries the warp on.
		if(warp)
		{
			characterBehavior.motor.gravity = true;
		}
	}

	void OnEnable ()
	{
		if(warp)
		{
			characterBehavior.motor.gravity = false;
		}
	}

	void Update () {
		// A zero delay never reaches this branch, because Warp then moves the character
		// immediately.
		if(delay.time != 0 && warp)
		{
			characterBehavior.characterSprite.SetInvincibleLayer();
            if (!Singleton<PlayerManager>.instance.equipment.activeSkills.Contains(384))
            {
                characterBehavior.battleWeapon.SetInvincibleLayer();
                characterBehavior.characterSprite.isVisible = false;
            }

			delay.UpdateTimer();
			if(delay.isFinished)
			{
				SetWarpPosition();
			}
		}
	}

	public void Warp(CharacterBehavior obj, Vector2 axis)
	{
		// Calls are ignored while this object is inactive or while a warp is still pending.
		if(!gameObject.activeSelf) return;
		if(warp) return;

		characterBehavior = obj;

		warpPosition = obj.transform.position;
		// Each case starts from the current position, so a case that finds no enemy or gets a
		// neutral axis leaves the target where the character stands, plus the offset.
		Vector3 addPos = warpPosition;
		switch(warpType)
		{
		case WarpType.Absolute:
			addPos = warpValue;
			break;
		case WarpType.Axis:
			// Only the sign of each axis counts: warpValue (3,2) with axis (1,-0.4) gives v =
			// (3,-2).
			if(axis == Vector2.zero) axis = defaultAxis;
			Vector3 v = Vector3.zero;
			if(axis.y > 0)
			{
				v.y += warpValue.y;
			}else if(axis.y < 0)
			{
				v.y -= warpValue.y;
			}

			if(axis.x > 0)
			{
				v.x += warpValue.x;
			}else if(axis.x < 0)
			{
				v.x -= warpValue.x;
			}
			addPos += v;
			break;
		case WarpType.ClosestEnemy:
			CharacterBehavior closestEnemy = BattleManager.SearchClosestEnemy();
			if(closestEnemy != null) addPos = closestEnemy.transform.position;
			break;
		case WarpType.FarthestEnemy:
			CharacterBehavior farthestEnemy = BattleManager.SearchFarthestEnemy();
			if(farthestEnemy != null) addPos = farthestEnemy.transform.position;
			break;
		case WarpType.EnemySelectAxis:
			// Up picks the farthest enemy and down the closest; a y of zero keeps the start
			// position.
			if(axis.y > 0)
			{
				CharacterBehavior enemySelectAxisFarthestEnemy = BattleManager.SearchFarthestEnemy();
				if(enemySelectAxisFarthestEnemy != null) addPos = enemySelectAxisFarthestEnemy.transform.position;
			}else if(axis.y < 0){
				CharacterBehavior enemySelectAxisClosestEnemy = BattleManager.SearchClosestEnemy();
				if(enemySelectAxisClosestEnemy != null) addPos = enemySelectAxisClosestEnemy.transform.position;
			}
			break;
		case WarpType.FieldSelectAxis:
			// A downward input wins over any horizontal input.
			if(axis.y < 0)
			{
				addPos = BattleManager.fieldCenter;
			}else if(axis.x < 0)
			{
				addPos = BattleManager.fieldLeftSide;
			}else if(axis.x > 0)
			{
				addPos = BattleManager.fieldRightSide;
			}
			break;
		}

		// The horizontal offset is mirrored when facing left, so an offset.x of 1 moves the target
		// by -1.
		if(characterBehavior.motor.direction == Direction.Left)
		{
			addPos.x -= offset.x;
		}else
		{
			addPos.x += offset.x;
		}
		addPos.y += offset.y;

		// Clamping happens after the offset, so the offset can never push the target outside
		// fieldMin and fieldMax.
		addPos = CustomUtility.Limit(addPos, BattleManager.fieldMin, BattleManager.fieldMax);

		if(x) warpPosition.x = addPos.x;
		if(y) warpPosition.y = addPos.y;

		// A neutral input gets the single effect; any other input gets the start effect, which is
		// also given the destination.
		if(axis.x == 0 && axis.y == 0)
		{
			BattleManager.battleEffectFactory.SetWarpEffect(characterBehavior.transform.position);
		}else{
			BattleManager.battleEffectFactory.SetWarpEffectStart(
				characterBehavior.transform.position, warpPosition);
		}

		WarpStart();
		// Gravity stays off from here until SetWarpPosition turns it back on.
		characterBehavior.motor.gravity = false;
		if(delay.time == 0)
		{
			SetWarpPosition();
		}else{
			characterBehavior.characterSprite.SetInvincibleLayer();
            if (!Singleton<PlayerManager>.instance.equipment.activeSkills.Contains(384))
            {
                characterBehavior.battleWeapon.SetInvincibleLayer();
                characterBehavior.characterSprite.isVisible = false;
            }
			delay.StartTimer();
		}

		// An empty warpSound plays nothing.
		if(warpSound != string.Empty)
		{
			Singleton<GameManager>.instance.PlaySound(warpSound);
		}
	}

	void HandleOnUseSkill (CharacterBehavior obj, Vector2 axis)
	{
		Warp(obj, axis);
	}

	void WarpStart ()
	{
		// Listeners run before the flag is set, so they still see warp as false.
		if(OnWarp != null)
		{
			OnWarp();
		}
		warp = true;
		characterBehavior.isWarp = true;
		if(useDamage)
		{
			// The cost is charged through PlayerManager.Damage, not to the warping character.
			PlayerManager.Damage(useDamageIntValue, useDamageFloatValue, BattleManager.DamageType.Other);
		}
	}

	void SetWarpPosition ()
	{
		characterBehavior.isWarp = false;
		characterBehavior.characterSprite.SetNormalLayer();
        if (!Singleton<PlayerManager>.instance.equipment.activeSkills.Contains(384))
        {
			characterBehavior.battleWeapon.SetNormalLayer();
            characterBehavior.characterSprite.isVisible = true;
        }
		characterBehavior.motor.gravity = true;
		// The move comes after gravity is restored, and the end effect is placed at the new
		// position.
		characterBehavior.transform.position = warpPosition;

		BattleManager.battleEffectFactory.SetWarpEffectEnd(characterBehavior.transform.position);
		warp = false;
	}

}
