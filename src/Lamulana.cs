/*
 * Replaces the player's visible body with a Lamulana character while this component is enabled.
 * Start resolves a buff state by name, routes player damage to a sprite blink and skill use to an
 * attack animation, and puts both weapons on the IgnoreAll layer. Frame events in the attack clip
 * then switch the Lamulana weapon to its normal layer and back. Update hides the player's sprite
 * and weapon every frame, hides the character during warps, and reapplies the buff each time
 * buffTimer runs out. OnDisable hands visibility, the weapon layer and dodging back to the player.
 */
using UnityEngine;

public class Lamulana : MonoBehaviour {

    public ActiveSkill activeSkill;

    public bool isAttacking;

	public CharacterBehavior characterBehavior;
    public CharacterBehavior player;
    public GameObject character;
    public LamulanaSprite sprite;
    public BattleWeapon weapon;

    [SerializeField]
    BattleEffectDodge playerBattleEffectDodge;
    [SerializeField]
    BattleEffectDodge battleEffectDodge;

    public CharacterState buffState;

    public string buffStateName;
    public Timer buffTimer;

	void Start () {
        // buffState has to be resolved here before RemoveAllStateEffect, AttackEventTriggered and
        // Update can pass it on.
        buffState = Singleton<BattleManager>.instance.stateData.GetSkillData(buffStateName);
        
        BattleManager.RemoveAllStateEffect(characterBehavior, buffState);

        player = Singleton<BattleManager>.instance.player;
        player.OnDamage += HandleOnDamage;
        character.SetActive(true);

        activeSkill.OnUseSkill += HandleOnUseSkill;
        weapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
        player.battleWeapon.gameObject.layer = LayerMask.NameToLayer("IgnoreAll");
        player.weapon.attackType = BattleManager.AttackType.Fist;

        buffTimer.StartTimer();
    }

    void HandleOnDamage(BattleManager.AttackInfo obj)
    {
        sprite.DamageBlink();
    }

    /// <summary>
    /// isAttacking blocks re-entry: a skill use during a running attack is dropped until
    /// AttackCompleted clears the flag.
    /// </summary>
    void HandleOnUseSkill(CharacterBehavior arg1, Vector2 arg2)
    {
        if(isAttacking) {
            return;
        }

        isAttacking = true;

        sprite.Attack(AttackCompleted, AttackEventTriggered);
    }

    void AttackCompleted(tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip)
    {
        isAttacking = false;
    }
    
    /// <summary>
    /// The "attack" frame event puts the weapon on its normal layer and plays whipSound. The
    /// "finishAttack" event puts it back on the invincible layer and strips the buff from
    /// characterBehavior. Both events check isAttacking, so they act only while an attack that this
    /// component started is running.
    /// </summary>
    void AttackEventTriggered(tk2dSpriteAnimator caller, tk2dSpriteAnimationClip currentClip, int currentFrame)
    {
        if (currentClip.frames[currentFrame].eventInfo == "attack" && isAttacking)
        {
            weapon.SetNormalLayer();
            DarkTonic.MasterAudio.MasterAudio.PlaySound(whipSound);
        }
        else if (currentClip.frames[currentFrame].eventInfo == "finishAttack" && isAttacking)
        {
            weapon.SetInvincibleLayer();
            BattleManager.RemoveAllStateEffect(characterBehavior, buffState);
        }
    }

    public string whipSound;

    /// <summary>
    /// Swaps which dodge effect is active, so the player's is off and this one's is on; OnDisable
    /// swaps them back.
    /// </summary>
    void OnEnable()
    {
        playerBattleEffectDodge.isEnabled = false;
        battleEffectDodge.isEnabled = true;
        player.battleWeapon.sprite.SetSprite("knightsword");
    }

    void OnDisable()
    {
        // The character and weapon are checked for null before use, so a disable does not throw
        // when either reference is missing.
        if(character != null)
        {
            character.SetActive(false);
        }

        if(weapon != null)
        {
            weapon.SetInvincibleLayer();
        }

        player.characterSprite.isVisible = true;
        if (player.battleWeapon != null)
        {
            player.battleWeapon.SetNormalLayer();
        }

        playerBattleEffectDodge.isEnabled = true;
        battleEffectDodge.isEnabled = false;
    }
    
    void Update () {

        if(player.isWarp)
        {
            character.SetActive(false);
        }
        else
        {
            character.SetActive(true);
        }

        // These are set again every frame, so the player's weapon and sprite stay hidden even if
        // other code shows them.
        player.battleWeapon.SetInvincibleLayer();
        player.characterSprite.isVisible = false;

        buffTimer.UpdateTimer();
        // The timer restarts after each application, so the buff is applied once per buffTimer
        // period for as long as this component runs.
        if(buffTimer.isFinished)
        {
            BattleManager.AddStateEffect(player, buffState, player, true);
            buffTimer.StartTimer();
        }
	}
}
