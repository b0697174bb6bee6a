// Stands in for the engine's UnityEngine.UI.VerticalLayoutGroup (layout is not computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class VerticalLayoutGroup : UIBehaviour
	{
	}
}
