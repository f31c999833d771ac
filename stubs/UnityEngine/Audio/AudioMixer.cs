// Stand-in for Unity's AudioMixer (UnityEngine.Audio): ActiveSkill imports this namespace but uses
// none of its members, so the type only makes the namespace exist.
namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
	}
}
