using System;

/// <summary>
/// A tile position on the map: x to the right, y counted from the bottom row like the tile map.
/// </summary>
[Serializable]
public class Position2D {
	public int x;
	public int y;

	public Position2D(int x, int y) {
		this.x = x;
		this.y = y;
	}
}
