// Stands in for the engine's UnityEngine.Rigidbody2D (its settings are kept; there is no physics simulation).
namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool freezeRotation { get; set; }
	}
}
