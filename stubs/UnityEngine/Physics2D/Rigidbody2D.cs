// Stands in for the engine's UnityEngine.Rigidbody2D: the stand-in's 2D physics moves the body by its velocity each
// frame (no gravity, no forces) and reports its contacts.
namespace UnityEngine
{
	public sealed class Rigidbody2D : Component
	{
		public Vector2 velocity { get; set; }
		public bool freezeRotation { get; set; }
	}
}
