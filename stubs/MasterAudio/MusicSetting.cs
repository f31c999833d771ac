// Stand-in for Dark Tonic's Master Audio MusicSetting: one song of a playlist and its volume.
namespace DarkTonic.MasterAudio
{
	public class MusicSetting
	{
		public string songName;
		public float volume = 1f;
	}
}
