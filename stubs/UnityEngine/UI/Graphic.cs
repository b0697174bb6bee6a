// Stands in for the engine's UnityEngine.UI.Graphic (base of the UI elements; its mesh is rebuilt when it changes, nothing is drawn).
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
	[RequireComponent(typeof(RectTransform))]
	[RequireComponent(typeof(CanvasRenderer))]
	public abstract class Graphic : UIBehaviour
	{
		public virtual Color color { get; set; } = Color.white;
		public virtual Material material { get; set; }

		public RectTransform rectTransform => transform as RectTransform;

		protected override void OnEnable()
		{
			base.OnEnable();
			SetVerticesDirty();
		}

		// The engine rebuilds a changed graphic at the next canvas update; here that is at once, while it is shown.
		public virtual void SetVerticesDirty()
		{
			if (isActiveAndEnabled)
			{
				OnPopulateMesh(new VertexHelper());
			}
		}

		protected virtual void OnPopulateMesh(VertexHelper vh)
		{
		}

		public virtual void GraphicUpdateComplete()
		{
		}
	}
}
