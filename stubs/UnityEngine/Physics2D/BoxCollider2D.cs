// Stands in for the engine's UnityEngine.BoxCollider2D (an upright rectangle around the collider's centre).
namespace UnityEngine
{
	public sealed class BoxCollider2D : Collider2D
	{
		public Vector2 size { get; set; } = Vector2.one;
	}
}
