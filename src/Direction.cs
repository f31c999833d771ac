/// <summary>
/// The four facings shared by the map and battle code; None is last so that a random index from 0
/// to 3 is always one of the four.
/// </summary>
public enum Direction {
	Up,
	Down,
	Left,
	Right,
	None
}
