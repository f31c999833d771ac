using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Holds the character animation libraries of the map, found by name (the graphic's
/// character_name, a wanderer's animation).
/// </summary>
public class SpriteManager : Singleton<SpriteManager> {
	public List<tk2dSpriteAnimation> spriteAnimations;

	// Returns null when no library has the name.
	public tk2dSpriteAnimation GetSpriteAnimationByName(string name) {
		return spriteAnimations.Find((tk2dSpriteAnimation a) => a.name == name);
	}
}
