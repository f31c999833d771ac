// Stand-in for Unity's LogType (UnityEngine): the kind of a logged message.
namespace UnityEngine
{
	public enum LogType
	{
		Error,
		Warning,
		Log,
		Exception
	}
}
