// Stands in for the engine's UnityEngine.Events.UnityEvent (listeners added at run time, invoked in order).
using System.Collections.Generic;

namespace UnityEngine.Events
{
	public class UnityEvent
	{
		private readonly List<UnityAction> m_Listeners = new List<UnityAction>();

		public void AddListener(UnityAction call) => m_Listeners.Add(call);

		public void RemoveAllListeners() => m_Listeners.Clear();

		public void Invoke()
		{
			foreach (UnityAction call in m_Listeners.ToArray())
			{
				call();
			}
		}
	}
}
