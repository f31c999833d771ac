// Stand-in for Unity's MonoBehaviour (UnityEngine): a script. Engine calls its messages
// (Awake, OnEnable, Start, Update, ...) by name, even when private. Invoke runs a method by name
// after a delay in game time; coroutines resume each frame after Update.
using System.Collections;

namespace UnityEngine
{
	public class MonoBehaviour : Behaviour
	{
		// Lifecycle state kept by Engine.
		internal bool engineAwoken;
		internal bool engineStarted;

		// Calls the named method of this script after time seconds of game time.
		public void Invoke(string methodName, float time)
		{
			Engine.AddInvoke(this, methodName, time);
		}

		public void CancelInvoke(string methodName)
		{
			Engine.CancelInvoke(this, methodName);
		}

		public bool IsInvoking(string methodName)
		{
			return Engine.IsInvoking(this, methodName);
		}

		// Runs the routine up to its first yield now, and the rest in later frames.
		public Coroutine StartCoroutine(IEnumerator routine)
		{
			return Engine.StartCoroutine(this, routine);
		}

		public void StopCoroutine(IEnumerator routine)
		{
			Engine.StopCoroutines(this, routine);
		}
	}
}
