// Stands in for the engine's UnityEngine.UI.HorizontalLayoutGroup.
namespace UnityEngine.UI
{
	public class HorizontalLayoutGroup : HorizontalOrVerticalLayoutGroup
	{
	}
}
