// Stand-in for the Unity engine: 2D physics (colliders, bodies, queries on real geometry,
// integration, push-out from static colliders, trigger and collision messages).
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct LayerMask
	{
		public int value;
		public static implicit operator int(LayerMask mask) { return mask.value; }
		public static implicit operator LayerMask(int value) { return new LayerMask { value = value }; }
		public static int NameToLayer(string name) { return Array.IndexOf(Host.layers, name); }
	}

	/// <summary>A collider's shape in world space: a convex polygon, or a circle when points is null.</summary>
	struct Shape
	{
		public Vector2[] points;
		public Vector2 center;
		public float radius;

		Vector2[] Axes(Shape other)
		{
			var axes = new List<Vector2>();
			foreach (var s in new[] { this, other })
				if (s.points != null)
					for (int i = 0; i < s.points.Length; i++)
					{
						Vector2 e = s.points[(i + 1) % s.points.Length] - s.points[i];
						axes.Add(new Vector2(-e.y, e.x).normalized);
					}
			Shape circle = points == null ? this : other, poly = points == null ? other : this;
			if (circle.points == null)
			{
				if (poly.points == null) axes.Add((other.center - center).normalized);
				else axes.Add((poly.points.OrderBy(p => (p - circle.center).magnitude).First() - circle.center).normalized);
			}
			var usable = axes.Where(a => a.magnitude > 0.5f).ToArray();
			return usable.Length > 0 ? usable : new[] { Vector2.up };
		}

		void Project(Vector2 axis, out float min, out float max)
		{
			if (points == null) { float c = Vector2.Dot(center, axis); min = c - radius; max = c + radius; return; }
			min = float.MaxValue; max = float.MinValue;
			foreach (var p in points) { float d = Vector2.Dot(p, axis); min = Math.Min(min, d); max = Math.Max(max, d); }
		}

		/// <summary>Signed distance to other (negative: depth of overlap), and the normal that pushes this out of other.</summary>
		public float Separation(Shape other, out Vector2 normal)
		{
			float best = float.MinValue;
			normal = Vector2.up;
			foreach (var axis in Axes(other))
			{
				Project(axis, out float minA, out float maxA);
				other.Project(axis, out float minB, out float maxB);
				float below = minB - maxA, above = minA - maxB;
				float gap = Math.Max(below, above);
				if (gap > best) { best = gap; normal = below > above ? -axis : axis; }
			}
			return best;
		}

		/// <summary>Where the segment from start along delta first meets this shape, as a fraction of delta.</summary>
		public bool Cast(Vector2 start, Vector2 delta, out float fraction, out Vector2 normal)
		{
			fraction = 0; normal = -delta.normalized;
			if (points == null)
			{
				Vector2 f = start - center;
				float a = Vector2.Dot(delta, delta), b = 2 * Vector2.Dot(f, delta), c = Vector2.Dot(f, f) - radius * radius;
				if (c <= 0) return true;
				float disc = b * b - 4 * a * c;
				if (a == 0 || disc < 0) return false;
				fraction = (-b - (float)Math.Sqrt(disc)) / (2 * a);
				normal = (start + delta * fraction - center).normalized;
				return fraction >= 0 && fraction <= 1;
			}
			Vector2 centroid = Vector2.zero;
			foreach (var p in points) centroid += p / points.Length;
			float enter = 0, exit = 1;
			for (int i = 0; i < points.Length; i++)
			{
				Vector2 q = points[i], e = points[(i + 1) % points.Length] - q;
				Vector2 n = new Vector2(e.y, -e.x).normalized;
				if (Vector2.Dot(n, centroid - q) > 0) n = -n;
				float num = Vector2.Dot(n, q - start), den = Vector2.Dot(n, delta);
				if (den == 0) { if (num < 0) return false; continue; }
				float t = num / den;
				if (den < 0) { if (t > enter) { enter = t; normal = n; } }
				else exit = Math.Min(exit, t);
				if (enter > exit) return false;
			}
			fraction = enter;
			return true;
		}
	}

	public class Collider2D : Behaviour
	{
		public bool isTrigger;
		public Vector2 offset;
		public Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					var body = t.gameObject.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}
		internal virtual Shape Shape() { return default; }
		internal bool Live { get { return !destroyed && enabled && gameObject.registered && gameObject.activeInHierarchy; } }
		protected Vector2[] ToWorld(params Vector2[] local)
		{
			return local.Select(p => (Vector2)transform.TransformPoint(p + offset)).ToArray();
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 size = new Vector2(1, 1);
		internal override Shape Shape()
		{
			float x = size.x / 2, y = size.y / 2;
			return new Shape { points = ToWorld(new Vector2(-x, -y), new Vector2(x, -y), new Vector2(x, y), new Vector2(-x, y)) };
		}
	}

	public class CircleCollider2D : Collider2D
	{
		public float radius = 0.5f;
		internal override Shape Shape()
		{
			Vector3 s = transform.lossyScale;
			return new Shape { center = ToWorld(Vector2.zero)[0], radius = radius * Math.Max(Math.Abs(s.x), Math.Abs(s.y)) };
		}
	}

	public class PolygonCollider2D : Collider2D
	{
		public Vector2[] points = new Vector2[0];
		internal override Shape Shape() { return new Shape { points = ToWorld(points) }; }
	}

	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float mass = 1, drag, gravityScale = 1;
		public bool isKinematic;
		internal Vector2 force;
		internal Vector2? moveTo;
		public Vector2 position { get { return transform.position; } set { transform.position = new Vector3(value.x, value.y, transform.position.z); } }
		public void AddForce(Vector2 f) { force += f; }
		public void MovePosition(Vector2 p) { moveTo = p; }
	}

	/// <summary>
	/// The stub stores the joint's settings, but Simulate never reads them, so connected bodies are
	/// never pulled together. In Unity a SpringJoint2D applies a spring force that keeps the two
	/// bodies near distance.
	/// </summary>
	public class SpringJoint2D : Behaviour
	{
		public Rigidbody2D connectedBody;
		public float distance = 1, dampingRatio, frequency = 1;
	}

	public struct RaycastHit2D
	{
		public Collider2D collider { get; internal set; }
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		internal float fraction;
		public Rigidbody2D rigidbody { get { return collider == null ? null : collider.attachedRigidbody; } }
		public static implicit operator bool(RaycastHit2D hit) { return hit.collider != null; }
	}

	public class Collision2D
	{
		public Collider2D collider { get; internal set; }
		public GameObject gameObject { get { return collider.gameObject; } }
		public Transform transform { get { return collider.transform; } }
	}

	public static class Physics2D
	{
		public static Vector2 gravity = new Vector2(0, -9.81f);
		const float contactOffset = 0.01f;
		static HashSet<(Collider2D, Collider2D)> contacts = new HashSet<(Collider2D, Collider2D)>();
		static readonly HashSet<(int, int)> ignoredLayers = new HashSet<(int, int)>();

		internal static void Reset() { contacts.Clear(); ignoredLayers.Clear(); gravity = new Vector2(0, -9.81f); }

		/// <summary>The layer collision matrix of the project's Physics 2D settings: ignored pairs neither push out nor touch.</summary>
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore = true)
		{
			if (ignore) ignoredLayers.Add(LayerPair(layer1, layer2)); else ignoredLayers.Remove(LayerPair(layer1, layer2));
		}

		static (int, int) LayerPair(int a, int b) { return (Math.Min(a, b), Math.Max(a, b)); }
		static bool Ignored(Collider2D a, Collider2D b) { return ignoredLayers.Contains(LayerPair(a.gameObject.layer, b.gameObject.layer)); }

		static bool Dynamic(Rigidbody2D body) { return body != null && !body.isKinematic; }

		static IEnumerable<Collider2D> Colliders(int layerMask)
		{
			return UnityEngine.World.objects.ToList().Where(g => (layerMask & (1 << g.layer)) != 0)
				.SelectMany(g => g.GetComponents<Collider2D>()).Where(c => c.Live);
		}

		public static Collider2D OverlapCircle(Vector2 point, float radius, int layerMask = -1)
		{
			var circle = new Shape { center = point, radius = radius };
			return Colliders(layerMask).FirstOrDefault(c => circle.Separation(c.Shape(), out _) <= 0);
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = -1)
		{
			var best = new RaycastHit2D { fraction = float.MaxValue };
			foreach (var c in Colliders(layerMask))
				if (c.Shape().Cast(start, end - start, out float f, out Vector2 n) && f < best.fraction)
					best = new RaycastHit2D { collider = c, fraction = f, normal = n, point = start + (end - start) * f };
			return best.collider == null ? default : best;
		}

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance, int layerMask = -1)
		{
			return Linecast(origin, origin + direction.normalized * distance, layerMask);
		}

		/// <summary>One fixed step: move the bodies, push them out of static colliders, then send contact messages for pairs with a dynamic body.</summary>
		internal static void Simulate(float dt)
		{
			var bodies = UnityEngine.World.objects.ToList().Where(g => g.activeInHierarchy).SelectMany(g => g.GetComponents<Rigidbody2D>()).ToList();
			foreach (var body in bodies)
			{
				if (body.moveTo.HasValue) { body.position = body.moveTo.Value; body.moveTo = null; }
				else
				{
					if (!body.isKinematic)
					{
						body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
						body.velocity *= 1f / (1f + dt * body.drag);
					}
					body.position += body.velocity * dt;
				}
				body.force = Vector2.zero;
			}
			var all = Colliders(-1).ToList();
			foreach (var body in bodies.Where(b => !b.isKinematic))
				foreach (var mine in all.Where(c => !c.isTrigger && c.attachedRigidbody == body))
					foreach (var other in all.Where(c => !c.isTrigger && !Dynamic(c.attachedRigidbody) && !Ignored(mine, c)))
					{
						float sep = mine.Shape().Separation(other.Shape(), out Vector2 n);
						if (sep >= 0) continue;
						body.position -= n * sep;
						float into = Vector2.Dot(body.velocity, n);
						if (into < 0) body.velocity -= n * into;
					}
			var now = new HashSet<(Collider2D, Collider2D)>();
			for (int i = 0; i < all.Count; i++)
				for (int j = i + 1; j < all.Count; j++)
				{
					Rigidbody2D a = all[i].attachedRigidbody, b = all[j].attachedRigidbody;
					if (a == b || (!Dynamic(a) && !Dynamic(b)) || Ignored(all[i], all[j])) continue;
					if (all[i].Shape().Separation(all[j].Shape(), out _) < contactOffset) now.Add((all[i], all[j]));
				}
			foreach (var pair in now) Notify(pair, contacts.Contains(pair) ? "Stay2D" : "Enter2D");
			foreach (var pair in contacts.Where(p => !now.Contains(p)).ToList()) Notify(pair, "Exit2D");
			contacts = now;
		}

		static void Notify((Collider2D a, Collider2D b) pair, string phase)
		{
			bool trigger = pair.a.isTrigger || pair.b.isTrigger;
			foreach (var (self, other) in new[] { (pair.a, pair.b), (pair.b, pair.a) })
			{
				if (self.destroyed || other.destroyed) continue;
				object arg = trigger ? other : new Collision2D { collider = other };
				var targets = new List<GameObject> { self.gameObject };
				var body = self.attachedRigidbody;
				if (body != null && body.gameObject != self.gameObject) targets.Add(body.gameObject);
				foreach (var go in targets)
					foreach (var mb in go.GetComponents<MonoBehaviour>().Where(m => m.awoken))
						UnityEngine.World.Send(mb, (trigger ? "OnTrigger" : "OnCollision") + phase, arg);
			}
		}
	}
}
