/*
 * Graphic settings for a page, read from CSV. Direction codes map to directions as 8 up, 2 down, 4
 * left and 6 right. SetSprite chooses between an empty sprite, a tile, or a character animation
 * with a direction and pattern.
 */
using System;

[Serializable]
public class GraphicData {
	//直接CSVに記述する値
	public int direction; //向き
	public int character_index;
	public string character_name;
	public int pattern;
	public int tile_id;

	public static Direction GetDirection(int direction) {
		switch(direction) {
		case 8:
			return Direction.Up;
		case 2:
			return Direction.Down;
		case 4:
			return Direction.Left;
		case 6:
			return Direction.Right;
		}
		// Other codes give Direction.None, and GetIntDirection turns None back into 0, so the four
		// directions round-trip.
		return Direction.None;
	}

	public static int GetIntDirection(Direction direction) {
		switch(direction) {
		case Direction.Up:
			return 8;
		case Direction.Down:
			return 2;
		case Direction.Left:
			return 4;
		case Direction.Right:
			return 6;
		}
		return 0;
	}

	public Direction GetDirection() {
		return GetDirection(direction);
	}

	static void SetTileSprite(CharacterSprite sprite, int tileID) {
		sprite.tileID = tileID;
		sprite.SetTileSprite();
	}

	public void SetSprite(CharacterSprite sprite) {
		// With no character name, tile_id 0 means empty and other values are 1-based, so tile_id 5
		// sets tile index 4. Otherwise character_name selects an animation library, shown with
		// direction and pattern.
		if(character_name == string.Empty) {
			if(tile_id == 0) {
				sprite.SetEmptySprite();
			}
			else {
				SetTileSprite(sprite, tile_id - 1);
			}
			return;
		}

		sprite.SetAnimationLibrary(character_name);
		sprite.SetDirection(GetDirection(direction), pattern);
	}
}
