/// <summary>
/// The curves of Equations (EaseFloat, EaseVector, EaseColor): the same curves, in the same order,
/// as EaserEase.
/// </summary>
public enum EaseType
{
	Linear,
	InCubic,
	InSine,
	OutBack,
	InOutBack
}
