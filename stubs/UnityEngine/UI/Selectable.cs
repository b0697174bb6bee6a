// Stands in for the engine's UnityEngine.UI.Selectable (base of the interactive UI elements).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class Selectable : UIBehaviour
	{
	}
}
