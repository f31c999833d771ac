/*
 * Routes an ActiveSkill's use event to optional summons switched on by the wanko and umbrella
 * flags. Start subscribes to the skill. When wanko is set, it also spawns one Wanko at the
 * player's position; that Wanko is kept in wan and receives each later use. Each use with umbrella
 * set spawns a new Umbrella, puts it at a fixed side of the field, and starts it with the skill's
 * current charge. UmbrellaMagic and FinishUmbrella are public so other components can fire the
 * shooter from an umbrella's position or clear umb.
 */
using UnityEngine;

public class ActiveSkillSpecial2 : MonoBehaviour {

    public ActiveSkill activeSkill;

    public bool wanko;
    public bool umbrella;
    public bool lamulana;

	void Start () {
        // Skill events go through HandleOnUseSkill, which filters out dead users before any summon
        // runs.
        activeSkill.OnUseSkill += HandleOnUseSkill;
        StartWanko();
    }
    
	void Update () {
	
	}

    /// <summary>
    /// A dead character gets no turn and no summon; the event is simply dropped.
    /// </summary>
    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        if(obj.isDead) {
            return;
        }

        UseSkill(obj, axis);
    }

    void UseSkill(CharacterBehavior obj, Vector2 axis)
    {
        // A zero x axis keeps the current facing. If obj is the player, turning first matters,
        // because StartUmbrella reads the player's facing to pick its side.
        if (axis.x < 0)
        {
            obj.motor.TurnLeft();
        }
        else if (axis.x > 0)
        {
            obj.motor.TurnRight();
        }
        
        UseWanko(obj, axis);
        StartUmbrella(obj, axis);
        StartLamulana(obj, axis);
    }

    public Wanko wan;
    /// <summary>
    /// wan is assigned only here. UseWanko checks the same wanko flag, so it runs only when this
    /// method has also spawned the Wanko.
    /// </summary>
    void StartWanko()
    {
        if(!wanko)
        {
            return;
        }
        var obj = Singleton<SpawnManager>.instance.Spawn("Wanko", null, null);
        wan = obj.GetComponent<Wanko>();
        var player = Singleton<BattleManager>.instance.player;
        wan.transform.position = player.transform.position;
        wan.StartWanko();
    }
    void UseWanko(CharacterBehavior obj, Vector2 axis)
    {
        if(!wanko)
        {
            return;
        }

        wan.UseWanko(obj, axis);
    }

    public Umbrella umb;
    public ProjectileShooter umbrellaMagicShooter;
    /// <summary>
    /// The shared shooter is moved onto the given umbrella before it fires, so each shot starts
    /// from that umbrella's position.
    /// </summary>
    public void UmbrellaMagic(Umbrella umbrella)
    {
        umbrellaMagicShooter.transform.position = umbrella.transform.position;
        umbrellaMagicShooter.Shoot();
    }
    void StartUmbrella(CharacterBehavior obj, Vector2 axis)
    {
        if (!umbrella)
        {
            return;
        }

        var prefabObj = Singleton<SpawnManager>.instance.Spawn("Umbrella", null, null);
        umb = prefabObj.GetComponent<Umbrella>();
        umb.activeSkillSpecial2 = this;
        
        var player = Singleton<BattleManager>.instance.player;

        // Example: a player facing Left puts the umbrella at x 11 facing Left; any other facing
        // puts it at x -1 facing Right. z stays 0.5 below the player's z.
        var v = player.transform.position;
        v.z -= 0.5f;

        if (player.motor.direction == Direction.Left)
        {
            v.x = 11;
            umb.characterBehavior.motor.direction = Direction.Left;
        }
        else
        {
            v.x = -1;
            umb.characterBehavior.motor.direction = Direction.Right;
        }
        
        umb.transform.position = v;
        // The final position takes x from the side chosen above, y from BattleManager.fieldCenter,
        // and z from the player minus 0.5.
        v.y = BattleManager.fieldCenter.y;
        umb.transform.position = v;

        umb.projectile.shooter = player.transform;
        umb.StartUmbrella();
        umb.ReleaseSkill(obj, axis);

        // chargePower is read here, before ResetCharge runs, so the umbrella gets the charge built
        // up for this use.
        umb.DelayStartSkill(activeSkill.chargePower);
        // The field is cleared right after launch, so umb no longer refers to this umbrella and
        // every use spawns a fresh one.
        umb = null;
        activeSkill.ResetCharge();
    }

    public void FinishUmbrella()
    {
        umb = null;
    }

    void StartLamulana(CharacterBehavior obj, Vector2 axis)
    {
        
    }
    
}
