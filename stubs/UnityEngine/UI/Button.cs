// Stands in for the engine's UnityEngine.UI.Button (its onClick event runs the listeners when invoked).
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Button : UIBehaviour
	{
		public UnityEvent onClick { get; set; } = new UnityEvent();
	}
}
