// Stands in for the engine's UnityEngine.Cursor (the mouse pointer's visibility is kept).
namespace UnityEngine
{
	public static class Cursor
	{
		public static bool visible { get; set; } = true;
	}
}
