// Stand-in for 2D Toolkit's tk2dSpriteAnimator: plays clips of its Library on the sprite of its
// GameObject, frame by frame at the clip's fps in game time. A looping clip wraps; a Once clip
// stops on its last frame and raises AnimationCompleted; a Single clip shows its first frame.
// Each frame entered with triggerEvent set raises AnimationEventTriggered (from the first frame
// on, during LateUpdate, so handlers set right after Play still hear it).
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	[SerializeField] tk2dSpriteAnimation library;
	// The clip Play() starts when nothing has been played yet.
	public int DefaultClipId;

	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip> AnimationCompleted;
	public System.Action<tk2dSpriteAnimator, tk2dSpriteAnimationClip, int> AnimationEventTriggered;

	tk2dSpriteAnimationClip currentClip;
	bool playing;
	// Frames advanced since the clip started (not wrapped), and the last one whose event was
	// raised.
	float clipTime;
	int eventFrame;

	public tk2dSpriteAnimation Library
	{
		get { return library; }
		set { library = value; }
	}

	// Plays the current clip, or the default clip when none has been played.
	public void Play()
	{
		tk2dSpriteAnimationClip clip = currentClip;
		if (clip == null && library != null && DefaultClipId >= 0 && DefaultClipId < library.clips.Length)
		{
			clip = library.clips[DefaultClipId];
		}
		Play(clip);
	}

	// Starts the named clip from its first frame; the clip already playing goes on undisturbed.
	public void Play(string name)
	{
		Play(FindClip(name));
	}

	// Starts the named clip from the given frame, even when it is already playing.
	public void PlayFromFrame(string name, int frame)
	{
		tk2dSpriteAnimationClip clip = FindClip(name);
		if (clip != null)
		{
			StartClip(clip, frame);
		}
	}

	public void Stop()
	{
		playing = false;
	}

	void Play(tk2dSpriteAnimationClip clip)
	{
		if (clip == null || (clip == currentClip && playing))
		{
			return;
		}
		StartClip(clip, 0);
	}

	tk2dSpriteAnimationClip FindClip(string name)
	{
		tk2dSpriteAnimationClip clip = library == null ? null : library.GetClipByName(name);
		if (clip == null)
		{
			Debug.LogWarning("tk2dSpriteAnimator: no clip \"" + name + "\" in " + (library == null ? "(no library)" : library.name) + " (" + this.name + ")");
		}
		return clip;
	}

	void StartClip(tk2dSpriteAnimationClip clip, int frame)
	{
		currentClip = clip;
		playing = clip.frames.Length > 0;
		frame = Mathf.Clamp(frame, 0, Mathf.Max(clip.frames.Length - 1, 0));
		clipTime = frame;
		eventFrame = frame - 1;
		ShowFrame(frame);
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Single)
		{
			playing = false;
			RaiseEvent(frame);
		}
	}

	void LateUpdate()
	{
		if (!playing)
		{
			return;
		}
		tk2dSpriteAnimationClip clip = currentClip;
		int count = clip.frames.Length;
		clipTime += Time.deltaTime * clip.fps;
		int reached = (int)clipTime;
		bool completed = false;
		if (clip.wrapMode == tk2dSpriteAnimationClip.WrapMode.Once && reached >= count)
		{
			reached = count - 1;
			completed = true;
		}
		while (eventFrame < reached && currentClip == clip && playing)
		{
			eventFrame++;
			ShowFrame(eventFrame % count);
			RaiseEvent(eventFrame % count);
		}
		// A handler may have started another clip or stopped this one.
		if (currentClip != clip || !playing)
		{
			return;
		}
		if (eventFrame >= count)
		{
			int wraps = eventFrame / count;
			eventFrame -= wraps * count;
			clipTime -= wraps * count;
		}
		if (completed)
		{
			playing = false;
			if (AnimationCompleted != null)
			{
				AnimationCompleted(this, clip);
			}
		}
	}

	void ShowFrame(int frame)
	{
		tk2dSpriteAnimationFrame f = currentClip.frames[frame];
		tk2dBaseSprite sprite = GetComponent<tk2dBaseSprite>();
		if (sprite == null)
		{
			return;
		}
		if (f.spriteCollection != null)
		{
			sprite.SetSprite(f.spriteCollection, f.spriteName);
		}
		else
		{
			sprite.SetSprite(f.spriteName);
		}
	}

	void RaiseEvent(int frame)
	{
		if (currentClip.frames[frame].triggerEvent && AnimationEventTriggered != null)
		{
			AnimationEventTriggered(this, currentClip, frame);
		}
	}
}
