// Stands in for the engine's UnityEngine.CanvasGroup (group alpha is kept).
namespace UnityEngine
{
	public sealed class CanvasGroup : Behaviour
	{
		public float alpha { get; set; } = 1f;
	}
}
