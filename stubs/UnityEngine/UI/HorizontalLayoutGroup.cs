// Stands in for the engine's UnityEngine.UI.HorizontalLayoutGroup (layout is not computed).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class HorizontalLayoutGroup : UIBehaviour
	{
	}
}
