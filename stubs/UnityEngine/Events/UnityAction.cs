// Stands in for the engine's UnityEngine.Events.UnityAction (a listener of a UnityEvent).
namespace UnityEngine.Events
{
	public delegate void UnityAction();
}
