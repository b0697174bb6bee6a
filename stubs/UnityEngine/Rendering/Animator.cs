// Stands in for the engine's UnityEngine.Animator (no animation controller runs here, so states and triggers lead nowhere;
// a state played is printed, as the screen would show it).
namespace UnityEngine
{
	public class Animator : Behaviour
	{
		public void Play(string stateName)
		{
			System.Console.WriteLine("[animation] " + name + ": " + stateName);
		}

		public void SetTrigger(string name)
		{
		}
	}
}
