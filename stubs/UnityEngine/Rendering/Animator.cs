// Stands in for the engine's UnityEngine.Animator (no animation controller runs: the played state and set triggers are kept).
using System.Collections.Generic;

namespace UnityEngine
{
	public class Animator : Behaviour
	{
		private readonly HashSet<string> m_Triggers = new HashSet<string>();

		private string m_StateName;

		public void Play(string stateName) => m_StateName = stateName;

		public void SetTrigger(string name) => m_Triggers.Add(name);
	}
}
