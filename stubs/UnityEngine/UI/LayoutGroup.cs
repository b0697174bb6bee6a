// Stands in for the engine's UnityEngine.UI.LayoutGroup (base of the layout groups; layout is not computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public abstract class LayoutGroup : UIBehaviour
	{
	}
}
