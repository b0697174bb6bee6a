// Stands in for the engine's 2D physics: each frame, after FixedUpdate, every Rigidbody2D moves by its velocity (in
// steps of at most 1/60 s), and a collider of a body that comes to touch another collider (circles and upright
// boxes) sends OnCollisionEnter2D to the scripts of both objects, once a contact. Bodies are not pushed apart:
// the scripts answer the contact, as the game's do.
using System.Collections.Generic;
using UnityEngine;

namespace StandIn
{
	public static partial class Engine
	{
		private const float PhysicsStep = 1f / 60f;

		private static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();

		private static void StepPhysics2D(float deltaTime)
		{
			int steps = Mathf.CeilToInt(deltaTime / PhysicsStep - 1e-4f);
			for (int i = 0; i < steps; i++)
				StepBodies(deltaTime / steps);
		}

		private static void StepBodies(float deltaTime)
		{
			List<Collider2D> colliders = new List<Collider2D>();
			List<Rigidbody2D> bodies = new List<Rigidbody2D>();
			foreach (Component component in components)
			{
				if (component.destroyed || !component.gameObject.activeInHierarchy)
					continue;
				if (component is Collider2D collider && collider.enabled)
					colliders.Add(collider);
				else if (component is Rigidbody2D body)
					bodies.Add(body);
			}
			HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();
			List<(Collider2D, Collider2D)> entered = new List<(Collider2D, Collider2D)>();
			foreach (Rigidbody2D body in bodies)
			{
				// Position changes by velocity alone, so no gravity or drag acts here, unlike
				// Unity, where a dynamic Rigidbody2D also falls under Physics2D.gravity scaled by
				// gravityScale.
				body.transform.position += (Vector3)(body.velocity * deltaTime);
				foreach (Collider2D own in colliders)
				{
					if (own.gameObject != body.gameObject)
						continue;
					foreach (Collider2D other in colliders)
					{
						if (other.gameObject == body.gameObject || touching.Contains((other, own)) || !Overlap(own, other))
							continue;
						touching.Add((own, other));
						if (!contacts.Contains((own, other)) && !contacts.Contains((other, own)))
							entered.Add((own, other));
					}
				}
			}
			contacts = touching;
			foreach ((Collider2D own, Collider2D other) in entered)
			{
				// Only the enter message is ever sent; Unity also sends OnCollisionStay2D while a
				// contact lasts and OnCollisionExit2D when it ends, which this stub never does.
				SendCollision(own, other);
				SendCollision(other, own);
			}
		}

		private static void SendCollision(Collider2D to, Collider2D other)
		{
			if (to.destroyed || other.destroyed)
				return;
			foreach (Component component in to.gameObject.components.ToArray())
			{
				if (component is MonoBehaviour && !component.destroyed)
					Send(component, "OnCollisionEnter2D", new Collision2D(other));
			}
		}

		private static bool Overlap(Collider2D a, Collider2D b)
		{
			if (a is CircleCollider2D circle)
				return b is CircleCollider2D second ? (a.Centre - b.Centre).magnitude <= Radius(circle) + Radius(second) : CircleTouchesBox(circle, (BoxCollider2D)b);
			return b is CircleCollider2D otherCircle ? CircleTouchesBox(otherCircle, (BoxCollider2D)a) : BoxesTouch((BoxCollider2D)a, (BoxCollider2D)b);
		}

		private static float Radius(CircleCollider2D circle)
		{
			return circle.radius * Mathf.Max(circle.Scale.x, circle.Scale.y);
		}

		private static Vector2 HalfSize(BoxCollider2D box)
		{
			return new Vector2(box.size.x * box.Scale.x, box.size.y * box.Scale.y) / 2f;
		}

		private static bool CircleTouchesBox(CircleCollider2D circle, BoxCollider2D box)
		{
			Vector2 centre = circle.Centre, boxCentre = box.Centre, half = HalfSize(box);
			Vector2 nearest = new Vector2(Mathf.Clamp(centre.x, boxCentre.x - half.x, boxCentre.x + half.x), Mathf.Clamp(centre.y, boxCentre.y - half.y, boxCentre.y + half.y));
			return (centre - nearest).magnitude <= Radius(circle);
		}

		private static bool BoxesTouch(BoxCollider2D a, BoxCollider2D b)
		{
			Vector2 distance = a.Centre - b.Centre, reach = HalfSize(a) + HalfSize(b);
			return Mathf.Abs(distance.x) <= reach.x && Mathf.Abs(distance.y) <= reach.y;
		}
	}
}
