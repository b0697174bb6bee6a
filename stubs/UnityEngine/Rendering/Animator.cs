// Stands in for the engine's UnityEngine.Animator (no animation controller runs here, so states and triggers lead nowhere).
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void Play(string stateName)
		{
		}

		public void SetTrigger(string name)
		{
		}
	}
}
