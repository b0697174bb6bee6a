// Stands in for the engine's UnityEngine.UI.LayoutElement (size hints for layout groups; -1 means unset).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	public class LayoutElement : UIBehaviour
	{
		public virtual float minHeight { get; set; } = -1f;
		public virtual float preferredWidth { get; set; } = -1f;
	}
}
