// Stand-in for the Unity engine's 2D physics (UnityEngine): box colliders, rigid bodies with
// impulses, gravity scale and torque impulses, and the enter messages of new overlaps. Wheel joints
// keep their motor settings only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Impulse }

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);

		/// <summary>The box in the world: centre and half size, under the transform's scale.</summary>
		internal Rect Bounds()
		{
			Vector3 position = transform.position, scale = transform.lossyScale;
			return new Rect(position.x + offset.x * scale.x, position.y + offset.y * scale.y, Math.Abs(size.x * scale.x) / 2, Math.Abs(size.y * scale.y) / 2);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;

		/// <summary>An impulse on a body of mass 1 adds to its velocity.</summary>
		public void AddForce(Vector2 force, ForceMode2D mode) { velocity += force; }

		/// <summary>Torque in the same units as the engine: an impulse on a body of mass 1 turns it by torque radians per second.</summary>
		public void AddTorque(float torque, ForceMode2D mode) { angularVelocity += torque * Mathf.Rad2Deg; }

		internal void Step(float dt)
		{
			velocity += new Vector2(0, -9.81f * gravityScale) * dt;
			transform.position += (Vector3)(velocity * dt);
			transform.Rotate(new Vector3(0, 0, angularVelocity * dt));
		}
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
	}

	public class WheelJoint2D : Behaviour
	{
		public JointMotor2D motor;
		public bool useMotor;
	}

	static class PhysicsWorld
	{
		static HashSet<(BoxCollider2D, BoxCollider2D)> touching = new HashSet<(BoxCollider2D, BoxCollider2D)>();

		internal static void Clear() { touching.Clear(); }

		static bool Live(BoxCollider2D c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

		/// <summary>Moves the bodies, then sends the enter message of each new overlap to both objects.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D body in Engine.FindObjects<Rigidbody2D>()) body.Step(dt);

			List<BoxCollider2D> colliders = Engine.FindObjects<BoxCollider2D>().FindAll(c => c.enabled);
			Rect[] bounds = colliders.ConvertAll(c => c.Bounds()).ToArray();
			HashSet<(BoxCollider2D, BoxCollider2D)> now = new HashSet<(BoxCollider2D, BoxCollider2D)>();
			List<(BoxCollider2D, BoxCollider2D)> entered = new List<(BoxCollider2D, BoxCollider2D)>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider2D a = colliders[i], b = colliders[j];
					Rect p = bounds[i], q = bounds[j];
					if (Math.Abs(p.x - q.x) >= p.width + q.width || Math.Abs(p.y - q.y) >= p.height + q.height || a.gameObject == b.gameObject) continue;
					(BoxCollider2D, BoxCollider2D) pair = (a, b);
					now.Add(pair);
					if (!touching.Contains(pair)) entered.Add(pair);
				}
			touching = now;

			foreach ((BoxCollider2D, BoxCollider2D) pair in entered)
			{
				BoxCollider2D a = pair.Item1, b = pair.Item2;
				if (!Live(a) || !Live(b)) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Send(a.gameObject, "OnTriggerEnter2D", b);
					Send(b.gameObject, "OnTriggerEnter2D", a);
				}
				else
				{
					Send(a.gameObject, "OnCollisionEnter2D", new Collision2D { collider = b });
					Send(b.gameObject, "OnCollisionEnter2D", new Collision2D { collider = a });
				}
			}
		}

		static void Send(GameObject go, string message, object argument)
		{
			foreach (MonoBehaviour m in go.GetComponents<MonoBehaviour>()) Engine.Call(m, message, argument);
		}
	}
}
