// Stands in for the engine's UnityEngine.ParticleSystem (no particles are simulated or drawn, so playing and the module settings lead nowhere).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public MainModule main => default;
		public EmissionModule emission => default;

		public void Play()
		{
		}

		public void Stop()
		{
		}

		public struct MainModule
		{
			public MinMaxGradient startColor { get; set; }
		}

		public struct EmissionModule
		{
			public bool enabled { get; set; }
		}

		public struct MinMaxGradient
		{
			public Color color;

			public MinMaxGradient(Color color) { this.color = color; }
		}
	}
}
