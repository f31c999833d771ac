// Stand-in for 2D Toolkit's tk2dSpriteAnimation: a library of clips, found by name. The art is
// blank: while blankClip has frames, a clip name the library lacks is made on first request as a
// copy of blankClip (fps, wrap mode, frame count and frame events) whose frame i shows the
// sprite "<clip name>/<i>", and kept in clips. The host can also put its own clips in clips.
using System.Collections.Generic;
using UnityEngine;

public class tk2dSpriteAnimation : MonoBehaviour
{
	public tk2dSpriteAnimationClip[] clips = new tk2dSpriteAnimationClip[0];

	public tk2dSpriteAnimationClip blankClip = new tk2dSpriteAnimationClip
	{
		fps = 8,
		wrapMode = tk2dSpriteAnimationClip.WrapMode.Once,
		frames = new[] { new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame(), new tk2dSpriteAnimationFrame() },
	};

	// The clip of that name, or null when there is none and none can be made.
	public tk2dSpriteAnimationClip GetClipByName(string name)
	{
		foreach (tk2dSpriteAnimationClip clip in clips)
		{
			if (clip != null && clip.name == name)
			{
				return clip;
			}
		}
		if (blankClip == null || blankClip.frames.Length == 0)
		{
			return null;
		}
		tk2dSpriteAnimationClip made = new tk2dSpriteAnimationClip
		{
			name = name,
			fps = blankClip.fps,
			wrapMode = blankClip.wrapMode,
			frames = new tk2dSpriteAnimationFrame[blankClip.frames.Length],
		};
		for (int i = 0; i < made.frames.Length; i++)
		{
			tk2dSpriteAnimationFrame pattern = blankClip.frames[i];
			made.frames[i] = new tk2dSpriteAnimationFrame
			{
				spriteName = name + "/" + i,
				triggerEvent = pattern.triggerEvent,
				eventInfo = pattern.eventInfo,
				eventInt = pattern.eventInt,
			};
		}
		List<tk2dSpriteAnimationClip> list = new List<tk2dSpriteAnimationClip>(clips);
		list.Add(made);
		clips = list.ToArray();
		return made;
	}
}
