// Stands in for the engine's UnityEngine.ParticleSystem (play state and module settings are kept; no particles are simulated).
namespace UnityEngine
{
	public sealed class ParticleSystem : Component
	{
		private MinMaxGradient m_StartColor = new MinMaxGradient(Color.white);
		private bool m_EmissionEnabled = true;

		public bool isPlaying { get; private set; }

		public MainModule main => new MainModule(this);
		public EmissionModule emission => new EmissionModule(this);

		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;

		// Module structs write straight through to their particle system, as in the engine.
		public struct MainModule
		{
			private readonly ParticleSystem m_System;

			internal MainModule(ParticleSystem system) { m_System = system; }

			public MinMaxGradient startColor
			{
				get => m_System.m_StartColor;
				set => m_System.m_StartColor = value;
			}
		}

		public struct EmissionModule
		{
			private readonly ParticleSystem m_System;

			internal EmissionModule(ParticleSystem system) { m_System = system; }

			public bool enabled
			{
				get => m_System.m_EmissionEnabled;
				set => m_System.m_EmissionEnabled = value;
			}
		}

		public struct MinMaxGradient
		{
			public Color color;

			public MinMaxGradient(Color color) { this.color = color; }

			public static implicit operator MinMaxGradient(Color color) => new MinMaxGradient(color);
		}
	}
}
