/*
 * Refills a shooter's pool of projectiles on a timer until it reaches a level-scaled maximum, and
 * fires all of them when the skill is used. Initialization resets the charge and restarts the
 * timer, and each of these steps is skipped while the skill is disabled.
 */
using UnityEngine;

public class ActiveSkillShooterSet : MonoBehaviour {

	public ActiveSkill activeSkill;

	public Timer timer;

	public bool once;
	
	public ProjectileShooter shooter;

	public int count = 1;

	public int maxCounter;

	public int charge;

	public bool levelUpCount;

	public float levelUpRate = 1f;

	// Use this for initialization
	void Start () {
		activeSkill.OnInitialize += HandleOnInitialize;
		activeSkill.OnUseSkill += HandleOnUseSkill;
	}

	void HandleOnUseSkill (CharacterBehavior obj, Vector2 axis)
	{
		if(!activeSkill.isEnabled) return;
		shooter.ChildrenShoot(true, once);
	}

	void HandleOnInitialize ()
	{
		if(!activeSkill.isEnabled) return;
		charge = 0;
		timer.StartTimer();
	}

	// Update is called once per frame
	void Update () {
		if(!activeSkill.isEnabled) return;
		// The cap is recomputed every frame, e.g. count 1, level 5 and levelUpRate 0.5 give 1 +
		// (int)2.5 = 3.
		maxCounter = count;
		if(levelUpCount)
		{
			maxCounter += (int) (activeSkill.characterBehavior.state.level * levelUpRate);
		}
		// Charge mirrors the shooter's current child count, so the timer advances only while that
		// count is below the cap.
		charge = shooter.children.Count;

		if(charge >= maxCounter) return;


		timer.UpdateTimer();
		if(timer.isFinished)
		{
			shooter.Shoot(false);
			timer.StartTimer();
		}
	}
}
