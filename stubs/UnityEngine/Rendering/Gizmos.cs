// Stands in for the engine's UnityEngine.Gizmos (editor scene-view drawing; nothing to draw into here).
namespace UnityEngine
{
	public static class Gizmos
	{
		public static void DrawLine(Vector3 from, Vector3 to)
		{
		}
	}
}
