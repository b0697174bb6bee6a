// Stands in for the engine's UnityEngine.Collision2D (what a 2D contact reports to OnCollisionEnter2D).
namespace UnityEngine
{
	public class Collision2D
	{
		public Collision2D(Collider2D collider)
		{
			this.collider = collider;
		}

		// The other object's collider.
		public Collider2D collider { get; }
	}
}
