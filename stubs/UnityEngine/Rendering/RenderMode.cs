// Stands in for the engine's UnityEngine.RenderMode (how a Canvas is placed).
namespace UnityEngine
{
	public enum RenderMode
	{
		ScreenSpaceOverlay = 0,
		WorldSpace = 2
	}
}
