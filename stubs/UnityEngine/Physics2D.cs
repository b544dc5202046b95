// Stand-in for the Unity engine's 2D physics (UnityEngine): box colliders, rigid bodies with forces,
// impulses, gravity scale and torque, and the enter messages of new overlaps. Wheel joints keep
// their motor settings only.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force, Impulse }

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

		internal bool Overlaps(BoxCollider2D other)
		{
			Vector3 a = transform.position, b = other.transform.position;
			Vector3 sa = transform.lossyScale, sb = other.transform.lossyScale;
			float ax = a.x + offset.x * sa.x, ay = a.y + offset.y * sa.y;
			float bx = b.x + other.offset.x * sb.x, by = b.y + other.offset.y * sb.y;
			return Math.Abs(ax - bx) * 2 < Math.Abs(size.x * sa.x) + Math.Abs(other.size.x * sb.x)
				&& Math.Abs(ay - by) * 2 < Math.Abs(size.y * sa.y) + Math.Abs(other.size.y * sb.y);
		}
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float gravityScale = 1f;
		public float mass = 1f;
		Vector2 force;

		public void AddForce(Vector2 force, ForceMode2D mode = ForceMode2D.Force)
		{
			if (mode == ForceMode2D.Impulse) velocity += force / mass;
			else this.force += force;
		}

		/// <summary>Torque in the same units as the engine: an impulse turns degrees per second by torque / mass.</summary>
		public void AddTorque(float torque, ForceMode2D mode = ForceMode2D.Force)
		{
			angularVelocity += torque / mass * Mathf.Rad2Deg * (mode == ForceMode2D.Impulse ? 1f : Time.fixedDeltaTime);
		}

		internal void Step(float dt)
		{
			velocity += (force / mass + new Vector2(0, -9.81f * gravityScale)) * dt;
			force = Vector2.zero;
			transform.position += (Vector3)(velocity * dt);
			transform.Rotate(new Vector3(0, 0, angularVelocity * dt));
		}
	}

	public struct JointMotor2D
	{
		public float motorSpeed;
		public float maxMotorTorque;
	}

	public class WheelJoint2D : Behaviour
	{
		public JointMotor2D motor;
		public bool useMotor;
	}

	static class PhysicsWorld
	{
		static HashSet<KeyValuePair<BoxCollider2D, BoxCollider2D>> touching = new HashSet<KeyValuePair<BoxCollider2D, BoxCollider2D>>();

		internal static void Clear() { touching.Clear(); }

		static bool Live(BoxCollider2D c) { return !c.destroyed && c.enabled && c.gameObject.activeInHierarchy; }

		/// <summary>Moves the bodies, then sends the enter message of each new overlap to both objects.</summary>
		internal static void Step(float dt)
		{
			foreach (Rigidbody2D body in Engine.FindObjects<Rigidbody2D>()) body.Step(dt);

			List<BoxCollider2D> colliders = Engine.FindObjects<BoxCollider2D>().FindAll(c => c.enabled);
			HashSet<KeyValuePair<BoxCollider2D, BoxCollider2D>> now = new HashSet<KeyValuePair<BoxCollider2D, BoxCollider2D>>();
			List<KeyValuePair<BoxCollider2D, BoxCollider2D>> entered = new List<KeyValuePair<BoxCollider2D, BoxCollider2D>>();
			for (int i = 0; i < colliders.Count; i++)
				for (int j = i + 1; j < colliders.Count; j++)
				{
					BoxCollider2D a = colliders[i], b = colliders[j];
					if (a.gameObject == b.gameObject || !a.Overlaps(b)) continue;
					KeyValuePair<BoxCollider2D, BoxCollider2D> pair = new KeyValuePair<BoxCollider2D, BoxCollider2D>(a, b);
					now.Add(pair);
					if (!touching.Contains(pair)) entered.Add(pair);
				}
			touching = now;

			foreach (KeyValuePair<BoxCollider2D, BoxCollider2D> pair in entered)
			{
				BoxCollider2D a = pair.Key, b = pair.Value;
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
