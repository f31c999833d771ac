/*
 * Plays looping background music and short one-shot music effects (ME) on two AudioSources. Music
 * entries are loaded from GameManager's game data in Awake and bound to clips by name. _Play
 * starts an entry, and Update rewinds it to its loop start once playback passes the loop end.
 * _PlayME pauses any running music and flags it, and Update resumes that music with a fade once
 * the effect source stops. Volume and pitch live in instance fields behind static properties, and
 * SetAudio pushes them onto both sources every frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class UniMusic : Singleton<UniMusic>
{

	[System.Serializable]
	public class MusicInfo {
		public string name;
		public AudioClip clip;

		public int loopStart;
		public float loopStartTime {
			get {
				return (float) loopStart / clip.frequency;
			}
		}

		public int loopLength;
		public float loopLengthTime {
			get {
				return (float) loopLength / clip.frequency;
			}
		}
	}


	[SerializeField]
	AudioSource audioSource;
	[SerializeField]
	AudioSource meAudioSource;

	[SerializeField]
	public float audioTime;

	public string previousMusicName = string.Empty;

	[SerializeField]
	List <UniMusic.MusicInfo> musicInfo;

	[SerializeField]
	List <AudioClip> clips;

	[SerializeField]
	List <AudioClip> meClips;

	UniMusic.MusicInfo currentMusicInfo;

	[SerializeField]
	float loopStartTime;

	[SerializeField]
	float loopLengthTime;

	[SerializeField]
	bool isPlayingME;

	/// <summary>
	/// Set only when _PlayME paused music that was playing, so Update knows to resume it after the
	/// effect; _Stop clears it so a stopped track stays stopped.
	/// </summary>
	bool isMusicPausedByME;

	[SerializeField]
	bool isFading;

	[SerializeField]
	Timer fadeTimer;

	#region Audio
	[SerializeField]
	float _masterVolume = 1.0f;
	public static float masterVolume {
		get {
			return Singleton<UniMusic>.instance._masterVolume;
		}
		set {
			Singleton<UniMusic>.instance._masterVolume = value;
		}
	}

	[SerializeField]
	float _volume = 1.0f;
	public static float volume {
		get {
			return Singleton<UniMusic>.instance._volume;
		}
		set {
			Singleton<UniMusic>.instance._volume = value;
		}
	}

	[SerializeField]
	float _pitch = 1.0f;
	public static float pitch {
		get {
			return Singleton<UniMusic>.instance._pitch;
		}
		set {
			Singleton<UniMusic>.instance._pitch = value;
		}
	}
		
	[SerializeField]
	float _meVolume = 1.0f;
	public static float meVolume {
		get {
			return Singleton<UniMusic>.instance._meVolume;
		}
		set {
			Singleton<UniMusic>.instance._meVolume = value;
		}
	}

	[SerializeField]
	float _mePitch = 1.0f;
	public static float mePitch {
		get {
			return Singleton<UniMusic>.instance._mePitch;
		}
		set {
			Singleton<UniMusic>.instance._mePitch = value;
		}
	}
	#endregion

	/// <summary>
	/// Copies the entry list, then fills each entry's clip with the clip from clips whose name
	/// equals the entry name; with no match, List.Find leaves it null.
	/// </summary>
	void Awake() {
		musicInfo = new List <MusicInfo>(GameManager.gameSystemData.musicInfo);

		musicInfo.ForEach(
			(m) => { 
				m.clip = clips.Find(
					(f) => { return f.name == m.name; } 
				);

			} 
		);
	}

	void Update() {
		if (isPlayingME) {
			if (!meAudioSource.isPlaying) {
				isPlayingME = false;
				if (isMusicPausedByME) {
					isMusicPausedByME = false;
					Resume();
				}
			}
		}

		if (currentMusicInfo != null) {
			if (audioSource.isPlaying) {
				// Loop wrap: with loopStartTime 2.0 and loopLengthTime 30.0, reaching 32.0 seconds
				// jumps back to 2.0.
				if (audioSource.time >= loopStartTime + loopLengthTime) {
					audioSource.time = loopStartTime;
				}

				audioTime = audioSource.time;
			}
		}

		meAudioSource.volume = volume;

		fadeTimer.UpdateTimer();

		SetAudio();
	}

	// ブラウザではDelayが入ってしまうので、Unity側のAudioSource.Delayはなし
	public static void Play(string name) {
		Singleton<UniMusic>.instance._Play(name);
	}

	void _Play(string name) {
		// Both an empty name and the name "empty" stop the music and forget the previous track
		// name.
		if (name == string.Empty || name == "empty") {
			Stop();

			previousMusicName = string.Empty;
			return;
		}

		UniMusic.MusicInfo s = musicInfo.Find(
								(m) => { return (m.clip.name == name); } 
		);

		if (s == null) {
			Debug.Log("Play Music 存在しないClipです " + name);
			return;
		}

		if (currentMusicInfo != null) {
			previousMusicName = currentMusicInfo.clip.name;
		}

		SetAudio();

		// The loop bounds are copied into fields here because Update compares against them every
		// frame.
		currentMusicInfo = s;

		audioSource.clip = currentMusicInfo.clip;

		loopStartTime = s.loopStartTime;
		loopLengthTime = s.loopLengthTime;

		audioSource.Play();
	}

	void Resume()
	{
		// Restarts paused music at volume zero; while isFading is set, SetAudio multiplies the
		// volume by fadeTimer.t.
		isFading = true;
		fadeTimer.StartTimer();

		audioSource.volume = 0.0f;
		audioSource.pitch = pitch;

		audioSource.Play();
	}

	void _Stop() {
		isMusicPausedByME = false;
		audioSource.Stop();
	}

	void SetAudio() {
		if (isFading) {
			audioSource.volume = masterVolume * volume * fadeTimer.t;
		} else {
			audioSource.volume = masterVolume * volume;
		}

		audioSource.pitch = pitch;

		meAudioSource.volume = masterVolume * volume;
	}

	public static void Stop() {
		Singleton<UniMusic>.instance._Stop();
	}

	public static void PlayME(string name) {
		Singleton<UniMusic>.instance._PlayME(name);
	}

	void _PlayME(string name) {
		AudioClip s = meClips.Find(
			(m) => { return m.name == name; }
		);

		if (s == null) {
			Debug.Log("PlayME : 存在しないClipです " + name);
			return;
		}

		if (audioSource.isPlaying) {
			audioSource.Pause();
			isMusicPausedByME = true;
		}

		SetAudio();

		meAudioSource.clip = s;
		meAudioSource.Play();

		isPlayingME = true;
	}
}
