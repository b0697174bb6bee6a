// Stands in for the engine's UnityEngine.GL (immediate drawing; the stand-in has no frame buffer to clear).
namespace UnityEngine
{
	public static class GL
	{
		public static void Clear(bool clearDepth, bool clearColor, Color backgroundColor)
		{
		}
	}
}
