/// <summary>
/// Which value a tween object changes.
/// </summary>
public enum TweenType
{
	TweenAlpha,
	TweenPosition,
	TweenRotation
}
