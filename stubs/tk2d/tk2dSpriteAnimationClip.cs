// Stand-in for 2D Toolkit's tk2dSpriteAnimationClip: a named run of frames played at fps, looped
// or once as wrapMode says.
using System;

[Serializable]
public class tk2dSpriteAnimationClip
{
	public enum WrapMode
	{
		Loop,
		Once,
		Single,
	}

	public string name = "";
	public tk2dSpriteAnimationFrame[] frames = new tk2dSpriteAnimationFrame[0];
	public float fps = 30;
	public WrapMode wrapMode = WrapMode.Loop;

	public tk2dSpriteAnimationFrame GetFrame(int frame)
	{
		return frames[frame];
	}
}
