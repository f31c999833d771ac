// Stand-in for Unity's YieldInstruction (UnityEngine): base of what a coroutine can yield.
namespace UnityEngine
{
	public class YieldInstruction
	{
	}
}
