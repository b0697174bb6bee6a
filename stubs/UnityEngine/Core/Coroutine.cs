// Stands in for the engine's UnityEngine.Coroutine: a running coroutine (a stack of enumerators the engine steps).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class Coroutine : YieldInstruction
	{
		internal readonly MonoBehaviour owner;

		// The routine that was started and the nested ones it waits on, innermost last.
		internal readonly List<IEnumerator> stack = new List<IEnumerator>();

		// What the innermost routine last yielded, and when.
		internal object waitingOn;
		internal int yieldFrame;
		internal float resumeTime;

		internal bool finished;

		internal Coroutine(MonoBehaviour owner, IEnumerator routine)
		{
			this.owner = owner;
			stack.Add(routine);
		}
	}
}
