// Stands in for the engine's UnityEngine.Keyframe (a key of an AnimationCurve).
namespace UnityEngine
{
	public struct Keyframe
	{
		public float time;
		public float value;

		public Keyframe(float time, float value) { this.time = time; this.value = value; }
	}
}
