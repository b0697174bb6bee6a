// Stands in for the engine's UnityEngine.Collider2D (base of the 2D colliders; the stand-in's 2D physics, in
// StandIn/Engine.Physics2D.cs, tests them against each other).
namespace UnityEngine
{
	public class Collider2D : Behaviour
	{
		public Vector2 offset { get; set; }

		// The centre in world space, and the scale of the object (its rotation is left out).
		internal Vector2 Centre
		{
			get
			{
				Vector3 scale = transform.lossyScale;
				return (Vector2)transform.position + new Vector2(offset.x * scale.x, offset.y * scale.y);
			}
		}

		internal Vector2 Scale => new Vector2(Mathf.Abs(transform.lossyScale.x), Mathf.Abs(transform.lossyScale.y));
	}
}
