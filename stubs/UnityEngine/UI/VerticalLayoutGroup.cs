// Stands in for the engine's UnityEngine.UI.VerticalLayoutGroup.
namespace UnityEngine.UI
{
	public class VerticalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
