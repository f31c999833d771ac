/*
 * Adds one to the skill's resource each time the timer finishes, restarting it; starting a
 * cooldown also restarts the timer.
 */
using UnityEngine;

public class ActiveSkillResourceRecharge : MonoBehaviour
{

	public ActiveSkill skill;
	public Timer timer;

	public int value = 1;


	// Use this for initialization
	void Start ()
	{
		this.skill.OnStartCooldown += this.HandleOnStartCooldown;
	}

	private void HandleOnStartCooldown ()
	{
		this.timer.StartTimer ();
	}
	
	// Update is called once per frame
	void Update ()
	{


		// Paused, not advanced, while any of these hold.
		if (!this.skill.isEnabled || this.skill.isFullResource || this.skill.isCoolDown) {
			return;
		}

		this.timer.UpdateTimer ();

		if (this.timer.isFinished) {
			this.timer.StartTimer ();
			this.skill.resource += 1;
		}

	}
}
