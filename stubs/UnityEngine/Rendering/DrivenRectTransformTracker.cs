// Stands in for the engine's UnityEngine.DrivenRectTransformTracker (locks RectTransform fields in the editor only; nothing to do at run time).
namespace UnityEngine
{
	public struct DrivenRectTransformTracker
	{
		public void Add(Object driver, RectTransform rectTransform, DrivenTransformProperties drivenProperties)
		{
		}

		public void Clear()
		{
		}
	}
}
