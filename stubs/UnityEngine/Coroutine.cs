// Stand-in for Unity's Coroutine (UnityEngine): a running coroutine, which another coroutine can
// yield to wait for its end. Engine resumes it each frame after Update.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;
		internal readonly IEnumerator routine;
		// Nested routines (yield return IEnumerator) run on top of the one that yielded them.
		internal readonly Stack<IEnumerator> stack = new Stack<IEnumerator>();
		internal bool done;
		// What the top routine waits for: null (next frame), a game time, or another coroutine.
		internal int resumeFrame;
		internal float resumeTime;
		internal Coroutine waitFor;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			this.routine = routine;
			stack.Push(routine);
		}
	}
}
