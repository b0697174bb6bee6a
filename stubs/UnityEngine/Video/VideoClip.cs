// Stands in for the engine's UnityEngine.Video.VideoClip (an imported video asset; a blank one has no frames).
namespace UnityEngine.Video
{
	public sealed class VideoClip : Object
	{
		// Seconds.
		public double length { get; internal set; }
	}
}
