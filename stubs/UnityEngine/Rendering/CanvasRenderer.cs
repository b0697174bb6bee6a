// Stands in for the engine's UnityEngine.CanvasRenderer (a UI element's draw state; nothing is drawn, so its alpha goes nowhere).
namespace UnityEngine
{
	public sealed class CanvasRenderer : Component
	{
		public void SetAlpha(float alpha)
		{
		}
	}
}
