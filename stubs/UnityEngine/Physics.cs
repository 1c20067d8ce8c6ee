// Stand-in for the Unity engine's physics, kept plain: bodies move by their velocity and slow by
// drag; boxes that overlap send trigger and collision messages to the enabled scripts on them. No collision response, and joints
// only hold their settings.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float drag;
		public float angularDrag = 0.05f;
		public bool isKinematic;
		public void Sleep() { velocity = Vector3.zero; angularVelocity = Vector3.zero; }
	}

	public class Collider : Component
	{
		public bool isTrigger;
	}

	public class BoxCollider : Collider
	{
		public Vector3 center;
		public Vector3 size = Vector3.one;
	}

	public class Collision
	{
		public Collider collider;
		public GameObject gameObject => collider.gameObject;
	}

	public class CharacterJoint : Component
	{
		public Rigidbody connectedBody;
		public bool autoConfigureConnectedAnchor = true;
		public Vector3 anchor;
		public Vector3 connectedAnchor;
	}

	static class Physics
	{
		internal static readonly HashSet<(BoxCollider, BoxCollider)> touching = new HashSet<(BoxCollider, BoxCollider)>();

		internal static void Step()
		{
			float dt = Time.deltaTime;
			foreach (Rigidbody body in Object.FindObjectsOfType<Rigidbody>().Where(b => !b.isKinematic))
			{
				body.velocity *= Math.Max(0, 1 - body.drag * dt);
				body.angularVelocity *= Math.Max(0, 1 - body.angularDrag * dt);
				body.transform.position += body.velocity * dt;
				if (body.angularVelocity != Vector3.zero)
					body.transform.rotation = Quaternion.AngleAxis(body.angularVelocity.magnitude * dt * Mathf.Rad2Deg, body.angularVelocity) * body.transform.rotation;
			}

			BoxCollider[] boxes = Object.FindObjectsOfType<BoxCollider>();
			var now = new HashSet<(BoxCollider, BoxCollider)>();
			for (int i = 0; i < boxes.Length; i++)
				for (int j = i + 1; j < boxes.Length; j++)
				{
					BoxCollider a = boxes[i], b = boxes[j];
					Rigidbody bodyA = BodyOf(a.transform), bodyB = BodyOf(b.transform);
					if ((bodyA is null && bodyB is null) || bodyA == bodyB || !Overlap(a, b)) continue;
					now.Add((a, b));
					bool entered = !touching.Contains((a, b));
					if (a.isTrigger || b.isTrigger)
					{
						if (entered) { Send(a, "OnTriggerEnter", b); Send(b, "OnTriggerEnter", a); }
					}
					else
					{
						string message = entered ? "OnCollisionEnter" : "OnCollisionStay";
						Send(a, message, new Collision { collider = b });
						Send(b, message, new Collision { collider = a });
					}
				}
			foreach (var (a, b) in touching.Where(pair => !now.Contains(pair) && (pair.Item1.isTrigger || pair.Item2.isTrigger)))
			{
				Send(a, "OnTriggerExit", b);
				Send(b, "OnTriggerExit", a);
			}
			touching.Clear();
			touching.UnionWith(now);
		}

		static Rigidbody BodyOf(Transform t) => t is null ? null : t.GetComponent<Rigidbody>() ?? BodyOf(t.parent);

		static void Send(Collider to, string message, object argument)
		{
			foreach (MonoBehaviour behaviour in to.gameObject.components.OfType<MonoBehaviour>().Where(b => b.enabled).ToList())
				PlayLoop.Call(behaviour, message, argument);
		}

		static bool Overlap(BoxCollider a, BoxCollider b)
		{
			(Vector3 centerA, Vector3 halfA) = Bounds(a);
			(Vector3 centerB, Vector3 halfB) = Bounds(b);
			Vector3 d = centerA - centerB;
			return Math.Abs(d.x) < halfA.x + halfB.x && Math.Abs(d.y) < halfA.y + halfB.y && Math.Abs(d.z) < halfA.z + halfB.z;
		}

		// The box turned with its object, as the axis-aligned box around it in the world.
		static (Vector3, Vector3) Bounds(BoxCollider box)
		{
			Vector3 half = Vector3.Scale(box.size, box.transform.lossyScale) / 2;
			Quaternion r = box.transform.rotation;
			Vector3 x = r * new Vector3(half.x, 0, 0), y = r * new Vector3(0, half.y, 0), z = r * new Vector3(0, 0, half.z);
			return (box.transform.TransformPoint(box.center), new Vector3(
				Math.Abs(x.x) + Math.Abs(y.x) + Math.Abs(z.x), Math.Abs(x.y) + Math.Abs(y.y) + Math.Abs(z.y), Math.Abs(x.z) + Math.Abs(y.z) + Math.Abs(z.z)));
		}
	}
}
