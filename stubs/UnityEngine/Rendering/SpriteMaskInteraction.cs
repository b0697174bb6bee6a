// Stands in for the engine's UnityEngine.SpriteMaskInteraction.
namespace UnityEngine
{
	public enum SpriteMaskInteraction
	{
		None = 0,
		VisibleInsideMask = 1
	}
}
