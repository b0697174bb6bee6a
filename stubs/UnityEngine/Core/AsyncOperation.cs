// Stands in for the engine's UnityEngine.AsyncOperation: work that ends later; a coroutine yielding it waits until isDone.
namespace UnityEngine
{
	public class AsyncOperation : YieldInstruction
	{
		private volatile bool m_Done;

		public bool isDone => m_Done;

		// Called by the stand-in that does the work (from any thread) when it ends.
		internal void Complete()
		{
			m_Done = true;
		}
	}
}
