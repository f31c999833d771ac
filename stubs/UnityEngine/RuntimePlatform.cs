// Stand-in for Unity's RuntimePlatform (UnityEngine): the desktop platforms the host runs on.
namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXPlayer,
		WindowsPlayer,
		LinuxPlayer
	}
}
