// Stands in for the engine's UnityEngine.SpriteMask (a renderer that masks sprites; nothing is drawn).
namespace UnityEngine
{
	public class SpriteMask : Renderer
	{
	}
}
