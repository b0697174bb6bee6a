// Stands in for the engine's UnityEngine.Time: the frame clock, driven by the stand-in's engine
// (virtual in Engine.Step/Advance, real time in Engine.Run).
namespace UnityEngine
{
	public static class Time
	{
		private static float scale = 1f;

		public static float time { get; internal set; }

		public static float deltaTime { get; internal set; }

		public static float unscaledDeltaTime { get; internal set; }

		public static float realtimeSinceStartup => StandIn.Engine.RealtimeSinceStartup;

		public static int frameCount { get; internal set; }

		public static float timeScale
		{
			get { return scale; }
			set { scale = value < 0f ? 0f : value; }
		}
	}
}
