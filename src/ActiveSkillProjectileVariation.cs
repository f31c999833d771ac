/*
 * Picks one of three projectile launchers each time the linked skill is used, based on the
 * vertical input, then has the skill consume its items; Start must run for the handler to be
 * subscribed.
 */
using UnityEngine;

public class ActiveSkillProjectileVariation : MonoBehaviour {

	public ActiveSkill activeSkill; 
	
	public ActiveSkillProjectile up;

	public ActiveSkillProjectile down;
	
	public ActiveSkillProjectile normal;

	public event System.Action<CharacterBehavior, Vector2> OnShoot;

    // Use this for initialization
    void Start () {
        activeSkill.OnUseSkill += HandleOnUseSkill;
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void HandleOnUseSkill(CharacterBehavior obj, Vector2 axis)
    {
        Debug.Log(axis.y);
        // Exact comparisons: only a y of exactly -1 or 1 picks down or up, so a partial input such
        // as 0.5 falls through to normal.
        if (axis.y == -1)
        {
            down.Shoot(obj);
        }
        else if (axis.y == 1)
        {
            up.Shoot(obj);
        }
        else
        {
            normal.Shoot(obj);
        }
        activeSkill.UseItems();
    }
}
