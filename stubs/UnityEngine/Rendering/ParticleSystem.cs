// Stands in for the engine's UnityEngine.ParticleSystem (no particles are simulated or drawn, so playing and the module settings lead nowhere; emission's switch is kept).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		public MainModule main => default;
		public EmissionModule emission => new EmissionModule { system = this };

		private bool emissionEnabled = true;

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

		// Kept on the particle system, as the engine's module is a view of it.
		public struct EmissionModule
		{
			internal ParticleSystem system;

			public bool enabled { get => system.emissionEnabled; set => system.emissionEnabled = value; }
		}

		public struct MinMaxGradient
		{
			public Color color;

			public MinMaxGradient(Color color) { this.color = color; }
		}
	}
}
