using System;
using UnityEngine;

/// <summary>
/// Base of the active and passive skills: the character that owns the skill, an on/off switch and
/// the skill's own duration timer, which runs from StartSkill until it finishes.
/// </summary>
public class Skill : MonoBehaviour
{
	public CharacterBehavior characterBehavior;

	public bool isEnabled = true;

	public Timer time;

	/// <summary>
	/// Raised each time the owner starts a battle or respawns, after characterBehavior is set.
	/// </summary>
	public event Action OnInitialize;

	/// <summary>
	/// Raised once when the duration timer started by StartSkill runs out in UpdateTimer.
	/// </summary>
	public event Action OnFinish;

	public bool isUsingSkill
	{
		get
		{
			return !time.isFinished;
		}
	}

	public void Initialize(CharacterBehavior characterBehavior)
	{
		this.characterBehavior = characterBehavior;

		if (OnInitialize != null)
		{
			OnInitialize();
		}
	}

	protected void StartSkill()
	{
		time.StartTimer();
	}

	/// <summary>
	/// Advances the duration timer; a timer finished from outside (Finish) ends the skill without
	/// raising OnFinish.
	/// </summary>
	protected void UpdateTimer()
	{
		if (time.isFinished)
		{
			return;
		}

		time.UpdateTimer();

		if (time.isFinished && OnFinish != null)
		{
			OnFinish();
		}
	}
}
