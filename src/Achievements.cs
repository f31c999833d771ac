using UnityEngine;
using System;

/// <summary>
/// The game's achievements, one flag per Type, kept in the system data (SystemData.Data.achievements)
/// so that they hold across saves and starts.
/// </summary>
[Serializable]
public class Achievements
{
	public enum Type
	{
		/// The future has been reached (global switch 2).
		Future,
		/// The world has been cleared once (item 500 is carried).
		Clear,
		/// The player has reached the level cap.
		MaxLevel
	}

	private bool[] flags = new bool[Enum.GetValues(typeof(Type)).Length];

	/// <summary>
	/// Raised once for each achievement when it is unlocked.
	/// </summary>
	public event Action<Type> OnUnlockAchievement;

	/// <summary>
	/// A copy of the flags, indexed by Type.
	/// </summary>
	public bool[] achievementFlags
	{
		get { return (bool[])flags.Clone(); }
	}

	/// <summary>
	/// Takes the saved flags; missing or extra entries (data from another version, or none) are
	/// read as locked or dropped.
	/// </summary>
	public void SetFlags(bool[] savedFlags)
	{
		flags = new bool[Enum.GetValues(typeof(Type)).Length];
		if (savedFlags == null)
		{
			return;
		}
		Array.Copy(savedFlags, flags, Mathf.Min(savedFlags.Length, flags.Length));
	}

	private bool IsUnlocked(Type type)
	{
		return flags[(int)type];
	}

	/// <summary>
	/// Unlocks every achievement whose condition the current game meets.
	/// </summary>
	public void CheckAchievements()
	{
		if (GameManager.isFuture)
		{
			Unlock(Type.Future);
		}
		if (ItemManager.instance.itemInventory.Exists(500))
		{
			Unlock(Type.Clear);
		}
		if (PlayerManager.isMaxLevel)
		{
			Unlock(Type.MaxLevel);
		}
	}

	/// <summary>
	/// Reports every achievement already unlocked, as done at start so that the platform's list
	/// matches the saved flags.
	/// </summary>
	public void UnlockAchievements()
	{
		foreach (Type type in Enum.GetValues(typeof(Type)))
		{
			if (IsUnlocked(type))
			{
				Debug.Log("achievement unlocked: " + type);
			}
		}
	}

	private void Unlock(Type type)
	{
		if (IsUnlocked(type))
		{
			return;
		}
		flags[(int)type] = true;
		Debug.Log("achievement unlocked: " + type);
		if (OnUnlockAchievement != null)
		{
			OnUnlockAchievement(type);
		}
	}
}
