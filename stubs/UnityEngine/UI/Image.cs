// Stands in for the engine's UnityEngine.UI.Image (shows a sprite; sprite and tint are kept).
namespace UnityEngine.UI
{
	public class Image : Graphic
	{
		public Sprite sprite { get; set; }
	}
}
