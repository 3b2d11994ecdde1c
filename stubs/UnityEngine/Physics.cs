// Stand-in for Unity's 2D physics (Rigidbody2D, Collider2D and its circle and box, HingeJoint2D,
// Collision2D, ContactPoint2D, RaycastHit2D, Physics2D): plain and deterministic. Bodies integrate forces,
// gravity and linear drag in fixed steps; colliders are circles and axis-aligned boxes in world space;
// overlaps that begin send OnTriggerEnter2D / OnCollisionEnter2D; dynamic bodies are pushed out of static
// solid colliders with friction (Unity's default material, 0.4); a move is not swept, so solids are made
// thicker than a fast body's step. Hinge joints pull their anchor points together, position and velocity;
// there is no rotation solving.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode2D { Force }

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float angularVelocity;
		public float mass = 1;
		public float gravityScale = 1;
		/// <summary>Linear drag: each step the velocity is divided by 1 + drag * dt.</summary>
		public float drag;
		public bool isKinematic;
		public bool simulated = true;
		internal Vector2 force;
		internal float torque;
		internal Vector2? movePosition;
		internal float? moveRotation;

		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public float rotation { get { return transform.eulerAngles.z; } set { transform.rotation = Quaternion.Euler(0, 0, value); } }
		public void AddForce(Vector2 f) => AddForce(f, ForceMode2D.Force);
		public void AddForce(Vector2 f, ForceMode2D mode) => force += f;
		public void AddTorque(float t) => torque += t;
		public void MovePosition(Vector2 p) => movePosition = p;
		public void MoveRotation(float angle) => moveRotation = angle;
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody
		{
			get { for (Transform t = transform; t != null; t = t.parent) { var rb = t.GetComponent<Rigidbody2D>(); if (rb != null) return rb; } return null; }
		}
		internal Vector2 Center => transform.TransformPoint(offset);
		internal virtual Vector2 Extents => Vector2.zero;
		internal virtual float Radius => -1;
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override float Radius { get { Vector3 s = transform.lossyScale; return radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)); } }
		internal override Vector2 Extents => new Vector2(Radius, Radius);
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = Vector2.one;
		/// <summary>
		/// The box stays axis-aligned in world space and ignores the transform's rotation. In
		/// Unity, a BoxCollider2D turns with its Transform.
		/// </summary>
		internal override Vector2 Extents { get { Vector3 s = transform.lossyScale; return new Vector2(Math.Abs(size.x * s.x) / 2, Math.Abs(size.y * s.y) / 2); } }
	}

	/// <summary>Pins a point of this object's body (anchor, local) to its connectedBody. The connected anchor is
	/// taken where the two bodies stand when the joint first steps, as Unity's auto-configure does.</summary>
	public class HingeJoint2D : Component
	{
		public Rigidbody2D connectedBody;
		public Vector2 anchor;
		internal Vector2? connectedAnchor;
	}

	public struct ContactPoint2D
	{
		public Vector2 point;
		public Vector2 normal;
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public Rigidbody2D rigidbody { get; internal set; }
		/// <summary>The other body's object, or the collider's where it has no body, as in Unity.</summary>
		public GameObject gameObject => rigidbody != null ? rigidbody.gameObject : collider.gameObject;
		public Transform transform => gameObject.transform;
		public ContactPoint2D[] contacts { get; internal set; }
		public Vector2 relativeVelocity { get; internal set; }
	}

	public struct RaycastHit2D
	{
		public Collider2D collider;
		public Vector2 point;
		public float distance;
		public Transform transform => collider == null ? null : collider.transform;
	}

	public static class Physics2D
	{
		/// <summary>
		/// Gravity is a fixed constant here. Unity's Physics2D.gravity is a settable Vector2 whose
		/// default is (0, -9.81).
		/// </summary>
		public const float Gravity = -9.81f;
		static readonly HashSet<(Collider2D, Collider2D)> ignored = new HashSet<(Collider2D, Collider2D)>();
		static readonly HashSet<(Collider2D, Collider2D)> touching = new HashSet<(Collider2D, Collider2D)>();

		internal static void Reset() { ignored.Clear(); touching.Clear(); }
		internal static void Purge()
		{
			ignored.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
			touching.RemoveWhere(p => p.Item1.destroyed || p.Item2.destroyed);
		}

		public static void IgnoreCollision(Collider2D a, Collider2D b) { if (a != null && b != null) { ignored.Add((a, b)); ignored.Add((b, a)); } }

		static List<T> All<T>() where T : Component
		{
			var list = new List<T>();
			foreach (var go in Host.Objects)
				if (go.activeInHierarchy) foreach (var c in go.components) if (c is T t) list.Add(t);
			return list;
		}

		struct Shape
		{
			public Vector2 center, extents;
			public float radius;
			public Shape(Collider2D c) { center = c.Center; extents = c.Extents; radius = c.Radius; }
		}

		static Vector2 Penetration(Shape a, Shape b)
		{
			Vector2 ca = a.center, cb = b.center;
			if (a.radius >= 0 && b.radius >= 0)
			{
				Vector2 d = ca - cb;
				float dist = d.magnitude, depth = a.radius + b.radius - dist;
				if (depth <= 0) return Vector2.zero;
				return (dist > 1e-5f ? d / dist : Vector2.up) * depth;
			}
			Vector2 ea = a.extents, eb = b.extents;
			float dx = ca.x - cb.x, dy = ca.y - cb.y;
			float ox = ea.x + eb.x - Math.Abs(dx), oy = ea.y + eb.y - Math.Abs(dy);
			if (ox <= 0 || oy <= 0) return Vector2.zero;
			return ox < oy ? new Vector2(dx < 0 ? -ox : ox, 0) : new Vector2(0, dy < 0 ? -oy : oy);
		}

		/// <summary>Rounds of joint and contact solving a step, and the overlap a resting contact keeps.</summary>
		const int Iterations = 10;
		const float Slop = 0.005f;

		static bool Solid(Collider2D c, Rigidbody2D body) => body == null && !c.isTrigger;
		static float InverseMass(Rigidbody2D rb) => rb != null && rb.simulated && !rb.isKinematic && rb.gameObject.activeInHierarchy ? 1 / rb.mass : 0;

		internal static void Step(float dt)
		{
			foreach (var rb in All<Rigidbody2D>())
			{
				if (!rb.simulated) { rb.force = Vector2.zero; rb.torque = 0; continue; }
				if (rb.movePosition.HasValue) { rb.position = rb.movePosition.Value; rb.movePosition = null; }
				if (rb.moveRotation.HasValue) { rb.rotation = rb.moveRotation.Value; rb.moveRotation = null; }
				if (!rb.isKinematic)
				{
					rb.velocity += (rb.force / rb.mass + new Vector2(0, Gravity * rb.gravityScale)) * dt;
					rb.velocity /= 1 + rb.drag * dt;
					// Torque is divided by mass. Unity divides by the body's rotational inertia
					// instead.
					rb.angularVelocity += rb.torque / rb.mass * dt;
					rb.position = rb.position + rb.velocity * dt;
					if (rb.angularVelocity != 0) rb.rotation = rb.rotation + rb.angularVelocity * dt;
				}
				rb.force = Vector2.zero;
				rb.torque = 0;
			}
			var cols = All<Collider2D>().FindAll(c => c.enabled);
			int n = cols.Count;
			var bodies = new Rigidbody2D[n];
			var shapes = new Shape[n];
			for (int i = 0; i < n; i++)
			{
				bodies[i] = cols[i].attachedRigidbody;
				shapes[i] = new Shape(cols[i]);
			}
			var now = new HashSet<(Collider2D, Collider2D)>();
			var enters = new List<(Collider2D, Collider2D, Vector2)>();
			// Pairs are found along x (sorted by left edge) and kept in the colliders' own order.
			var order = new int[n];
			for (int i = 0; i < n; i++) order[i] = i;
			Array.Sort(order, (x, y) => (shapes[x].center.x - shapes[x].extents.x).CompareTo(shapes[y].center.x - shapes[y].extents.x));
			for (int oi = 0; oi < n; oi++)
				for (int oj = oi + 1; oj < n; oj++)
				{
					int i = Math.Min(order[oi], order[oj]), j = Math.Max(order[oi], order[oj]);
					if (shapes[order[oj]].center.x - shapes[order[oj]].extents.x > shapes[order[oi]].center.x + shapes[order[oi]].extents.x) break;
					Collider2D a = cols[i], b = cols[j];
					Rigidbody2D ra = bodies[i], rbb = bodies[j];
					if (ra != null && ra == (object)rbb) continue;
					bool aDyn = ra != null && ra.simulated, bDyn = rbb != null && rbb.simulated;
					if (!aDyn && !bDyn) continue;
					Vector2 pen = Penetration(shapes[i], shapes[j]);
					if (pen.x == 0 && pen.y == 0 || ignored.Contains((a, b))) continue;
					now.Add((a, b));
					if (!touching.Contains((a, b))) enters.Add((a, b, pen));
					// Only a body against a static solid is pushed apart. Two overlapping bodies
					// are never separated, whereas Unity resolves contacts between dynamic bodies
					// too.
					if (!a.isTrigger && !b.isTrigger)
					{
						if (ra == null && bDyn && !rbb.isKinematic) PushOut(rbb, -pen);
						else if (rbb == null && aDyn && !ra.isKinematic) PushOut(ra, pen);
					}
				}
			Solve(now);
			touching.Clear();
			touching.UnionWith(now);
			// Only enter messages are sent. Unity also sends the Stay and Exit trigger and
			// collision messages, which are never sent here.
			foreach (var (a, b, pen) in enters)
			{
				if (a.destroyed || b.destroyed) continue;
				if (a.isTrigger || b.isTrigger)
				{
					Send(a, "OnTriggerEnter2D", b);
					Send(b, "OnTriggerEnter2D", a);
				}
				else
				{
					Rigidbody2D ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
					Vector2 va = ra == null ? Vector2.zero : ra.velocity, vb = rbb == null ? Vector2.zero : rbb.velocity;
					// There is one contact point, the midpoint of the two collider centres. Unity
					// reports the actual contact points of the shapes.
					Vector2 point = (a.Center + b.Center) / 2, normal = pen.normalized;
					Send(a, "OnCollisionEnter2D", Contact(b, rbb, point, normal, va - vb));
					Send(b, "OnCollisionEnter2D", Contact(a, ra, point, -normal, vb - va));
				}
			}
		}

		static Collision2D Contact(Collider2D other, Rigidbody2D body, Vector2 point, Vector2 normal, Vector2 relative)
			=> new Collision2D { collider = other, rigidbody = body, contacts = new[] { new ContactPoint2D { point = point, normal = normal } }, relativeVelocity = relative };

		static void Send(Collider2D self, string message, object arg)
		{
			Host.Send(self.gameObject, message, arg);
			Rigidbody2D rb = self.attachedRigidbody;
			if (rb != null && rb.gameObject != self.gameObject) Host.Send(rb.gameObject, message, arg);
		}

		/// <summary>Pushes a body out of a static solid, leaving the resting overlap; friction takes from the sliding
		/// speed up to 0.4 times the speed taken from the push into the solid.</summary>
		static void PushOut(Rigidbody2D rb, Vector2 pen)
		{
			Vector2 p = rb.position, v = rb.velocity;
			PushOut(ref p, ref v, pen);
			rb.position = p;
			rb.velocity = v;
		}
		static void PushOut(ref Vector2 position, ref Vector2 velocity, Vector2 pen)
		{
			Vector2 n = pen.normalized;
			position += n * Math.Max(0, pen.magnitude - Slop);
			float into = Vector2.Dot(velocity, n);
			if (into >= 0) return;
			velocity -= n * into;
			float speed = velocity.magnitude, loss = Math.Min(speed, -into * Friction);
			if (speed > 0) velocity -= velocity / speed * loss;
		}

		const float Friction = 0.4f;

		/// <summary>Rounds of joints and resting contacts. A joint brings its two anchor points and the two bodies'
		/// velocities together, each body moving by the other's share of the inverse masses; a contact pushes its
		/// body back out of the solid. Anchors and collider centres keep their offsets from their bodies within a
		/// step (nothing turns), so the rounds work on the bodies' positions alone.</summary>
		static void Solve(HashSet<(Collider2D, Collider2D)> now)
		{
			var index = new Dictionary<Rigidbody2D, int>();
			var list = new List<Rigidbody2D>();
			var p = new List<Vector2>();
			var v = new List<Vector2>();
			int Index(Rigidbody2D rb)
			{
				if (index.TryGetValue(rb, out int i)) return i;
				index[rb] = list.Count;
				list.Add(rb);
				p.Add(rb.position);
				v.Add(rb.velocity);
				return list.Count - 1;
			}
			var joints = new List<(int a, int b, Vector2 offA, Vector2 offB, float sa, float sb)>();
			foreach (var joint in All<HingeJoint2D>())
			{
				Rigidbody2D a = joint.GetComponent<Rigidbody2D>(), b = joint.connectedBody;
				if (a == null || b == null) continue;
				Vector2 pinned = joint.transform.TransformPoint(joint.anchor);
				if (!joint.connectedAnchor.HasValue) joint.connectedAnchor = b.transform.InverseTransformPoint(pinned);
				float wa = InverseMass(a), wb = InverseMass(b);
				if (wa + wb == 0) continue;
				joints.Add((Index(a), Index(b), pinned - a.position, (Vector2)b.transform.TransformPoint(joint.connectedAnchor.Value) - b.position, wa / (wa + wb), wb / (wa + wb)));
			}
			if (joints.Count == 0) return;
			var resting = new List<(int body, Shape shape, Shape solid)>();
			foreach (var (a, b) in now)
			{
				Rigidbody2D ra = a.attachedRigidbody, rbb = b.attachedRigidbody;
				if (Solid(b, rbb) && !a.isTrigger && InverseMass(ra) > 0) resting.Add((Index(ra), new Shape(a), new Shape(b)));
				else if (Solid(a, ra) && !b.isTrigger && InverseMass(rbb) > 0) resting.Add((Index(rbb), new Shape(b), new Shape(a)));
			}
			var start = p.ToArray();
			for (int k = 0; k < Iterations; k++)
			{
				foreach (var (a, b, offA, offB, sa, sb) in joints)
				{
					Vector2 gap = p[b] + offB - p[a] - offA, dv = v[b] - v[a];
					p[a] += gap * sa;
					p[b] -= gap * sb;
					v[a] += dv * sa;
					v[b] -= dv * sb;
				}
				foreach (var (body, shape, solid) in resting)
				{
					Shape moved = shape;
					moved.center += p[body] - start[body];
					Vector2 pen = Penetration(moved, solid), position = p[body], velocity = v[body];
					if (pen.x == 0 && pen.y == 0) continue;
					PushOut(ref position, ref velocity, pen);
					p[body] = position;
					v[body] = velocity;
				}
			}
			for (int i = 0; i < list.Count; i++)
			{
				if (p[i] != start[i]) list[i].position = p[i];
				list[i].velocity = v[i];
			}
		}

		static float RayHit(Collider2D c, Vector2 o, Vector2 d, float radius)
		{
			Vector2 center = c.Center;
			if (c.Radius >= 0)
			{
				float r = c.Radius + radius;
				Vector2 m = o - center;
				float b = Vector2.Dot(m, d), cc = m.sqrMagnitude - r * r;
				if (cc <= 0) return 0;
				float disc = b * b - cc;
				if (b > 0 || disc < 0) return -1;
				return -b - (float)Math.Sqrt(disc);
			}
			Vector2 e = c.Extents + new Vector2(radius, radius);
			float tmin = 0, tmax = float.MaxValue;
			float[] os = { o.x, o.y }, ds = { d.x, d.y }, cs = { center.x, center.y }, es = { e.x, e.y };
			for (int i = 0; i < 2; i++)
			{
				if (Math.Abs(ds[i]) < 1e-8f) { if (Math.Abs(os[i] - cs[i]) > es[i]) return -1; continue; }
				float t1 = (cs[i] - es[i] - os[i]) / ds[i], t2 = (cs[i] + es[i] - os[i]) / ds[i];
				tmin = Math.Max(tmin, Math.Min(t1, t2));
				tmax = Math.Min(tmax, Math.Max(t1, t2));
				if (tmin > tmax) return -1;
			}
			return tmin;
		}

		static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int mask, float radius)
		{
			var hits = new List<RaycastHit2D>();
			Vector2 d = direction.normalized;
			foreach (var c in All<Collider2D>())
			{
				if (!c.enabled || (mask & (1 << c.gameObject.layer)) == 0) continue;
				float t = RayHit(c, origin, d, radius);
				if (t >= 0 && t <= distance) hits.Add(new RaycastHit2D { collider = c, point = origin + d * t, distance = t });
			}
			hits.Sort((x, y) => x.distance.CompareTo(y.distance));
			return hits;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = float.PositiveInfinity, int layerMask = ~(1 << 2))
		{
			var hits = Cast(origin, direction, distance, layerMask, 0);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		/// <summary>
		/// The cast tests every layer. Unity's CircleCastAll defaults to DefaultRaycastLayers,
		/// which leaves out the Ignore Raycast layer.
		/// </summary>
		public static RaycastHit2D[] CircleCastAll(Vector2 origin, float radius, Vector2 direction, float distance = float.PositiveInfinity)
			=> Cast(origin, direction, distance, ~0, radius).ToArray();

		/// <summary>
		/// Layers are not checked at all. Unity's OverlapCircleAll filters by a layer mask that
		/// defaults to DefaultRaycastLayers.
		/// </summary>
		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius)
		{
			var list = new List<Collider2D>();
			foreach (var c in All<Collider2D>())
			{
				if (!c.enabled) continue;
				Vector2 center = c.Center, e = c.Extents;
				Vector2 nearest = c.Radius >= 0 ? center + (point - center).normalized * Math.Min(c.Radius, (point - center).magnitude)
					: new Vector2(Mathf.Clamp(point.x, center.x - e.x, center.x + e.x), Mathf.Clamp(point.y, center.y - e.y, center.y + e.y));
				if ((nearest - point).magnitude <= radius) list.Add(c);
			}
			return list.ToArray();
		}
	}
}
