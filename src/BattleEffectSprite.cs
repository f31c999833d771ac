using UnityEngine;

/// <summary>
/// A pooled picture shown on a character for one of its state effects (BattleStateEffect keeps it
/// at the character); stateName is the state it shows, so it can be dropped once the state is
/// gone.
/// </summary>
public class BattleEffectSprite : MonoBehaviour
{
	public SpawnObject spawnObject;
	public tk2dSprite sprite;
	public tk2dSpriteAnimator animator;
	public string stateName;

	void Awake()
	{
		if (spawnObject == null)
		{
			spawnObject = GetComponent<SpawnObject>();
		}
	}

	/// <summary>
	/// Takes the picture off the character: the animation stops, the sprite is hidden and the state
	/// name cleared. Returning the object to its pool is left to the caller.
	/// </summary>
	public void Remove()
	{
		stateName = string.Empty;
		if (animator != null)
		{
			animator.Stop();
		}
		sprite.color = Color.clear;
	}
}
