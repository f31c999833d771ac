// Stand-in for 2D Toolkit's tk2dSpriteDefinition: one sprite of a collection. The art is blank, so
// a sprite is only its name.
using System;

[Serializable]
public class tk2dSpriteDefinition
{
	public string name;
}
