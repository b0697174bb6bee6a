// Stands in for the engine's UnityEngine.CircleCollider2D.
namespace UnityEngine
{
	public sealed class CircleCollider2D : Collider2D
	{
	}
}
