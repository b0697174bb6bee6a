// Stands in for the engine's UnityEngine.CanvasRenderer (a UI element's draw state; its alpha is kept).
namespace UnityEngine
{
	public sealed class CanvasRenderer : Component
	{
		private float m_Alpha = 1f;

		public void SetAlpha(float alpha) => m_Alpha = alpha;
	}
}
