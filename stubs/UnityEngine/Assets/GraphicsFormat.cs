// Stands in for the engine's UnityEngine.Experimental.Rendering.GraphicsFormat (texture pixel formats).
namespace UnityEngine.Experimental.Rendering
{
	public enum GraphicsFormat
	{
		R8G8B8A8_SRGB = 8
	}
}
