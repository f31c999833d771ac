/// <summary>
/// The easing curves of Easer that the game names (from Robert Penner's set). The names are also
/// read from the battle data, e.g. "move_smooth(1,InSine,...)". EaseType lists the same curves in
/// the same order.
/// </summary>
public enum EaserEase
{
	Linear,
	InCubic,
	InSine,
	OutBack,
	InOutBack
}
