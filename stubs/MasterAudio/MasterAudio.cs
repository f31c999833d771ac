// Stand-in for Dark Tonic's Master Audio (DarkTonic.MasterAudio.MasterAudio): sound effects by
// name and music playlists. There is no sound device: each sound played is recorded in
// playedSounds and printed ("[sound] Name", with the volume it plays at under the master volume
// when not full), and each clip a playlist is told to play is kept as its current clip and
// printed ("[music] Playlist: Clip" with its volume under the playlist master volume). The art is
// blank, so a playlist, and a clip of it, exists once a name asks for it.
using System.Collections.Generic;
using UnityEngine;

namespace DarkTonic.MasterAudio
{
	public class MasterAudio
	{
		public class Playlist
		{
			public string playlistName;
			public List<MusicSetting> MusicSettings = new List<MusicSetting>();
			// What the playlist's controller plays now, and at what pitch.
			public string currentClip = "";
			public float pitch = 1f;
		}

		public static readonly List<string> playedSounds = new List<string>();
		public static readonly List<Playlist> musicPlaylists = new List<Playlist>();

		static float masterVolumeLevel = 1f;
		static float playlistMasterVolume = 1f;

		// The volume of all sound effects, 0 .. 1.
		public static float MasterVolumeLevel
		{
			get { return masterVolumeLevel; }
			set { masterVolumeLevel = Mathf.Clamp01(value); }
		}

		// The volume of all playlists, 0 .. 1.
		public static float PlaylistMasterVolume
		{
			get { return playlistMasterVolume; }
			set { playlistMasterVolume = Mathf.Clamp01(value); }
		}

		public static void PlaySound(string sType, float volumePercentage = 1f, float pitch = 1f)
		{
			playedSounds.Add(sType);
			float volume = volumePercentage * masterVolumeLevel;
			System.Console.WriteLine("[sound] " + sType + (volume != 1f || pitch != 1f ? " (volume " + volume + ", pitch " + pitch + ")" : ""));
		}

		// The playlist of that name (made when new); logErrorIfNotFound has nothing to report here.
		public static Playlist GrabPlaylist(string playlistName, bool logErrorIfNotFound)
		{
			Playlist playlist = musicPlaylists.Find(p => p.playlistName == playlistName);
			if (playlist == null)
			{
				playlist = new Playlist { playlistName = playlistName };
				musicPlaylists.Add(playlist);
			}
			return playlist;
		}

		public static void ChangePlaylistPitch(string playlistControllerName, float pitch)
		{
			GrabPlaylist(playlistControllerName, false).pitch = pitch;
		}

		public static void TriggerPlaylistClip(string playlistControllerName, string clipName)
		{
			Playlist playlist = GrabPlaylist(playlistControllerName, false);
			MusicSetting song = playlist.MusicSettings.Find(m => m.songName == clipName);
			if (song == null)
			{
				song = new MusicSetting { songName = clipName };
				playlist.MusicSettings.Add(song);
			}
			playlist.currentClip = clipName;
			System.Console.WriteLine("[music] " + playlistControllerName + ": " + clipName + " (volume " + song.volume * playlistMasterVolume + ", pitch " + playlist.pitch + ")");
		}
	}
}
