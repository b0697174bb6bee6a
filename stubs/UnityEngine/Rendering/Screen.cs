// Stands in for the engine's UnityEngine.Screen: the stand-in's display, 1920x1080.
namespace UnityEngine
{
	public static class Screen
	{
		public static int width => 1920;
		public static int height => 1080;
	}
}
