// Stands in for the engine's UnityEngine.UI.RawImage (shows a texture; texture and tint are kept).
namespace UnityEngine.UI
{
	public class RawImage : Graphic
	{
		public Texture texture { get; set; }
	}
}
