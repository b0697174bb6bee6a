// Stands in for the engine's UnityEngine.Canvas (UI root; its settings are kept, layout is not computed).
namespace UnityEngine
{
	public sealed class Canvas : Behaviour
	{
		public RenderMode renderMode { get; set; } = RenderMode.ScreenSpaceOverlay;
		public float scaleFactor { get; set; } = 1f;
		public float referencePixelsPerUnit { get; set; } = 100f;

		// A canvas with no canvas above it.
		public bool isRootCanvas
		{
			get
			{
				Transform parent = transform.parent;
				return parent == null || parent.GetComponentInParent<Canvas>() == null;
			}
		}

		// Text and graphics rebuild when changed, so nothing is left pending here.
		public static void ForceUpdateCanvases()
		{
		}
	}
}
