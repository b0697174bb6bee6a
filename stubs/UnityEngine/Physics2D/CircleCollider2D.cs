// Stands in for the engine's UnityEngine.CircleCollider2D (a circle around the collider's centre).
namespace UnityEngine
{
	public sealed class CircleCollider2D : Collider2D
	{
		public float radius { get; set; } = 0.5f;
	}
}
