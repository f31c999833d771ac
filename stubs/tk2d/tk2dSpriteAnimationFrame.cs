// Stand-in for 2D Toolkit's tk2dSpriteAnimationFrame: one frame of a clip, the sprite it shows
// (by name, in spriteCollection or, when that is null, in the animated sprite's own collection)
// and the event it raises when triggerEvent is set.
using System;

[Serializable]
public class tk2dSpriteAnimationFrame
{
	public tk2dSpriteCollectionData spriteCollection;
	public string spriteName = "";
	public bool triggerEvent;
	public string eventInfo = "";
	public int eventInt;
}
