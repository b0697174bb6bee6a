// Stands in for the engine's UnityEngine.Collision2D (what a 2D contact reports to OnCollisionEnter2D).
namespace UnityEngine
{
	public class Collision2D
	{
		internal Collision2D(Collider2D other)
		{
			collider = other;
		}

		// The other object's collider.
		public Collider2D collider { get; }
	}
}
