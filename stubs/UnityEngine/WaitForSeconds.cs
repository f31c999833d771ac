// Stand-in for Unity's WaitForSeconds (UnityEngine): a coroutine yielding it resumes after the
// given seconds of game time (scaled by Time.timeScale).
namespace UnityEngine
{
	public sealed class WaitForSeconds : YieldInstruction
	{
		internal readonly float seconds;

		public WaitForSeconds(float seconds)
		{
			this.seconds = seconds;
		}
	}
}
