// Stands in for the engine's UnityEngine.TextGenerationSettings (what a TextGenerator lays text out with).
namespace UnityEngine
{
	public struct TextGenerationSettings
	{
		public Vector2 generationExtents;
		public int fontSize;
	}
}
