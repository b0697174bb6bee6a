// Stands in for the engine's UnityEngine.Collider2D (base of the 2D colliders).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }
	}
}
