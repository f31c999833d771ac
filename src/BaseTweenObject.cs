using UnityEngine;

/// <summary>
/// Base of the tween objects; each derived class names in its constructor which value it tweens.
/// </summary>
[System.Serializable]
public class BaseTweenObject
{
	public TweenType tweenType;
}
