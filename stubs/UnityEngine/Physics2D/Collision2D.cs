// Stands in for the engine's UnityEngine.Collision2D (what a 2D contact reports to OnCollisionEnter2D; there is no physics here to report one).
namespace UnityEngine
{
	public class Collision2D
	{
		// The other object's collider.
		public Collider2D collider { get; }
	}
}
