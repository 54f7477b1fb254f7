// Stand-in for the UnityEngine scripting API (engine not available): Physics2D queries (ray, line, point and circle
// casts against the live 2D colliders, with layer masks) and Simulate, the fixed-step mover of the Rigidbody2Ds.
using System.Collections.Generic;

namespace UnityEngine
{
	public struct RaycastHit2D
	{
		public Vector2 point { get; internal set; }
		public Vector2 normal { get; internal set; }
		internal float distance { get; set; }
		public float fraction { get; internal set; }
		public Collider2D collider { get; internal set; }
	}

	public static class Physics2D
	{
		internal const int DefaultRaycastLayers = -5;

		/// <summary>
		/// Gravity is fixed here and cannot be changed. Unity's Physics2D.gravity is a settable
		/// value with this same default.
		/// </summary>
		static readonly Vector2 gravity = new Vector2(0f, -9.81f);

		// ---- queries ----

		public static RaycastHit2D Raycast(Vector2 origin, Vector2 direction, float distance = Mathf.Infinity, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			List<RaycastHit2D> hits = Cast(origin, direction, distance, layerMask, minDepth, maxDepth);
			return hits.Count > 0 ? hits[0] : new RaycastHit2D();
		}

		public static RaycastHit2D Linecast(Vector2 start, Vector2 end, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			return Raycast(start, end - start, (end - start).magnitude, layerMask, minDepth, maxDepth);
		}

		public static Collider2D[] OverlapCircleAll(Vector2 point, float radius, int layerMask = DefaultRaycastLayers, float minDepth = Mathf.NegativeInfinity, float maxDepth = Mathf.Infinity)
		{
			List<Collider2D> found = new List<Collider2D>();
			Shape2D circle = new Shape2D { isCircle = true, center = point, radius = radius };
			foreach (Collider2D c in Candidates(layerMask, minDepth, maxDepth))
			{
				Shape2D s = c.Shape();
				Vector2 n;
				float depth;
				if (ShapeContains(s, point) || (Contact(circle, s, out n, out depth) && depth >= 0f)) found.Add(c);
			}
			return found.ToArray();
		}

		static IEnumerable<Collider2D> Candidates(int layerMask, float minDepth, float maxDepth)
		{
			foreach (Collider2D c in PlayerLoop.Active<Collider2D>())
			{
				if ((layerMask & (1 << c.gameObject.layer)) == 0) continue;
				if (!float.IsInfinity(minDepth) || !float.IsInfinity(maxDepth))
				{
					float z = c.Shape().z;
					if (z < minDepth || z > maxDepth) continue;
				}
				yield return c;
			}
		}

		static List<RaycastHit2D> Cast(Vector2 origin, Vector2 direction, float distance, int layerMask, float minDepth, float maxDepth)
		{
			List<RaycastHit2D> hits = new List<RaycastHit2D>();
			if (direction.sqrMagnitude < 1E-12f || distance < 0f) return hits;
			Vector2 dir = direction.normalized;
			bool bounded = !float.IsInfinity(distance);
			Vector2 end = bounded ? origin + dir * distance : origin;
			Vector2 lo = Vector2.Min(origin, end), hi = Vector2.Max(origin, end);
			foreach (Collider2D c in Candidates(layerMask, minDepth, maxDepth))
			{
				Shape2D s = c.Shape();
				if (bounded && (s.min.x > hi.x || s.max.x < lo.x || s.min.y > hi.y || s.max.y < lo.y)) continue;
				float t;
				Vector2 normal;
				if (!RayShape(s, origin, dir, distance, out t, out normal)) continue;
				RaycastHit2D hit = new RaycastHit2D();
				hit.collider = c;
				hit.point = origin + dir * t;
				hit.normal = normal;
				hit.distance = t;
				hit.fraction = float.IsInfinity(distance) ? 0f : (distance > 0f ? t / distance : 0f);
				hits.Add(hit);
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits;
		}

		// ---- geometry ----

		static float Cross(Vector2 a, Vector2 b) { return a.x * b.y - a.y * b.x; }

		static Vector2 ClosestOnSegment(Vector2 p, Vector2 a, Vector2 b)
		{
			Vector2 e = b - a;
			float len2 = e.sqrMagnitude;
			if (len2 < 1E-12f) return a;
			return a + e * Mathf.Clamp01(Vector2.Dot(p - a, e) / len2);
		}

		static int SegmentCount(Shape2D s) { return s.closed ? s.points.Length : s.points.Length - 1; }

		internal static bool ShapeContains(Shape2D s, Vector2 p)
		{
			if (s.isCircle) return (p - s.center).sqrMagnitude <= s.radius * s.radius;
			if (!s.closed || s.points.Length < 3) return false;
			bool pos = false, neg = false;
			for (int i = 0; i < s.points.Length; i++)
			{
				Vector2 a = s.points[i], b = s.points[(i + 1) % s.points.Length];
				float side = Cross(b - a, p - a);
				if (side > 0f) pos = true;
				if (side < 0f) neg = true;
			}
			return !(pos && neg);
		}

		/// <summary>Nearest hit of the ray (dir normalized) within maxDistance; a ray starting inside a solid shape hits it at 0.</summary>
		static bool RayShape(Shape2D s, Vector2 o, Vector2 dir, float maxDistance, out float t, out Vector2 normal)
		{
			t = 0f;
			normal = -dir;
			if (ShapeContains(s, o)) return true;
			if (s.isCircle)
			{
				Vector2 m = o - s.center;
				float b = Vector2.Dot(m, dir), c = m.sqrMagnitude - s.radius * s.radius;
				float disc = b * b - c;
				if (b > 0f || disc < 0f) return false;
				t = -b - Mathf.Sqrt(disc);
				if (t > maxDistance) return false;
				normal = (o + dir * t - s.center).normalized;
				return true;
			}
			bool found = false;
			t = maxDistance;
			int count = SegmentCount(s);
			for (int i = 0; i < count; i++)
			{
				Vector2 a = s.points[i], e = s.points[(i + 1) % s.points.Length] - a;
				float denom = Cross(dir, e);
				if (Mathf.Abs(denom) < 1E-12f) continue;
				float ti = Cross(a - o, e) / denom, u = Cross(a - o, dir) / denom;
				if (ti < 0f || ti > t || u < 0f || u > 1f) continue;
				t = ti;
				found = true;
				Vector2 n = new Vector2(e.y, -e.x).normalized;
				normal = Vector2.Dot(n, dir) > 0f ? -n : n;
			}
			return found;
		}

		/// <summary>The deepest overlap of self with other: the normal points from other toward self, depth is how far
		/// self must move along it to separate.</summary>
		internal static bool Contact(Shape2D self, Shape2D other, out Vector2 normal, out float depth)
		{
			normal = Vector2.zero;
			depth = 0f;
			if (self.isCircle && other.isCircle)
			{
				Vector2 d = self.center - other.center;
				float dist = d.magnitude;
				depth = self.radius + other.radius - dist;
				normal = dist > 1E-06f ? d / dist : Vector2.up;
				return depth > 0f;
			}
			if (self.isCircle) return CirclePolygon(self.center, self.radius, other, out normal, out depth);
			if (!self.closed) return false;
			if (other.isCircle)
			{
				bool hit = CirclePolygon(other.center, other.radius, self, out normal, out depth);
				normal = -normal;
				return hit;
			}
			if (other.closed) return Separate(self.points, other.points, self.center, other.center, out normal, out depth);
			bool any = false;
			for (int i = 0; i + 1 < other.points.Length; i++)
			{
				Vector2[] segment = { other.points[i], other.points[i + 1] };
				Vector2 n;
				float d;
				if (Separate(self.points, segment, self.center, (segment[0] + segment[1]) * 0.5f, out n, out d) && d > depth)
				{
					normal = n;
					depth = d;
					any = true;
				}
			}
			return any;
		}

		static bool CirclePolygon(Vector2 c, float r, Shape2D poly, out Vector2 normal, out float depth)
		{
			normal = Vector2.zero;
			depth = 0f;
			int count = SegmentCount(poly);
			bool inside = ShapeContains(poly, c);
			float best = float.MaxValue;
			for (int i = 0; i < count; i++)
			{
				Vector2 a = poly.points[i], b = poly.points[(i + 1) % poly.points.Length];
				Vector2 q = ClosestOnSegment(c, a, b);
				float dist = (c - q).magnitude;
				if (dist >= best) continue;
				best = dist;
				Vector2 n = new Vector2((b - a).y, -(b - a).x).normalized;
				if (inside)
				{
					normal = Vector2.Dot(n, a - poly.center) < 0f ? -n : n;
					depth = r + dist;
				}
				else
				{
					normal = dist > 1E-06f ? (c - q) / dist : n;
					depth = r - dist;
				}
			}
			return depth > 0f;
		}

		/// <summary>Separating-axis test of two convex point sets (a two-point set is a segment).</summary>
		static bool Separate(Vector2[] a, Vector2[] b, Vector2 centerA, Vector2 centerB, out Vector2 normal, out float depth)
		{
			normal = Vector2.zero;
			depth = float.MaxValue;
			for (int pass = 0; pass < 2; pass++)
			{
				Vector2[] poly = pass == 0 ? a : b;
				int edges = poly.Length == 2 ? 1 : poly.Length;
				for (int i = 0; i < edges; i++)
				{
					Vector2 e = poly[(i + 1) % poly.Length] - poly[i];
					Vector2 axis = new Vector2(-e.y, e.x).normalized;
					if (axis == Vector2.zero) continue;
					float minA, maxA, minB, maxB;
					Project(a, axis, out minA, out maxA);
					Project(b, axis, out minB, out maxB);
					float overlap = Mathf.Min(maxA - minB, maxB - minA);
					if (overlap <= 0f) return false;
					if (overlap < depth)
					{
						depth = overlap;
						normal = Vector2.Dot(centerA - centerB, axis) < 0f ? -axis : axis;
					}
				}
			}
			return true;
		}

		static void Project(Vector2[] points, Vector2 axis, out float min, out float max)
		{
			min = max = Vector2.Dot(points[0], axis);
			for (int i = 1; i < points.Length; i++)
			{
				float p = Vector2.Dot(points[i], axis);
				if (p < min) min = p;
				if (p > max) max = p;
			}
		}

		// ---- simulation ----

		/// <summary>One fixed step: forces and gravity into velocity, drag, the joints, then every body moves by its
		/// velocity; a body is pushed out of the colliders it runs into and loses its velocity into them.</summary>
		internal static void Simulate(float dt)
		{
			if (dt <= 0f) return;
			List<Rigidbody2D> bodies = new List<Rigidbody2D>(PlayerLoop.Active<Rigidbody2D>());
			if (bodies.Count == 0) return;
			List<Collider2D> colliders = new List<Collider2D>();
			List<Rigidbody2D> owners = new List<Rigidbody2D>();
			// Colliders are gathered with no layer test, so during the step every body collides
			// with every collider it meets. Unity filters these contacts through its layer
			// collision matrix, and Physics2D.IgnoreLayerCollision can switch a pair off; this
			// stub has no equivalent.
			foreach (Collider2D c in PlayerLoop.Active<Collider2D>())
			{
				colliders.Add(c);
				owners.Add(c.attachedRigidbody);
			}
			List<Joint2D> joints = new List<Joint2D>(PlayerLoop.Active<Joint2D>());

			foreach (Rigidbody2D body in bodies)
			{
				body.velocity += (gravity * body.gravityScale + body.force / body.mass) * dt;
				body.velocity *= 1f / (1f + dt * body.drag);
				body.force = Vector2.zero;
			}

			foreach (Joint2D joint in joints) joint.accumulated = 0f;
			for (int iteration = 0; iteration < 8; iteration++)
				foreach (Joint2D joint in joints) joint.SolveVelocity(dt);

			// Two bodies joined by a joint never collide with each other here, whatever the
			// joint's settings. Unity's Joint2D has an enableCollision flag that can turn such
			// contacts on; it defaults to false, which matches the behaviour here.
			HashSet<(Rigidbody2D, Rigidbody2D)> connected = new HashSet<(Rigidbody2D, Rigidbody2D)>();
			foreach (Joint2D joint in joints)
			{
				Rigidbody2D a = joint.body;
				if (a != null && joint.connectedBody != null)
				{
					connected.Add((a, joint.connectedBody));
					connected.Add((joint.connectedBody, a));
				}
			}

			foreach (Rigidbody2D body in bodies) Move(body, dt, colliders, owners, connected);
		}

		/// <summary>
		/// Only the body's position changes. A contact never turns the body, and it applies no
		/// friction or bounce: the velocity into the surface is simply removed. Unity's solver also
		/// rotates bodies and applies friction and bounciness from their physics materials.
		/// </summary>
		static void Move(Rigidbody2D body, float dt, List<Collider2D> colliders, List<Rigidbody2D> owners, HashSet<(Rigidbody2D, Rigidbody2D)> connected)
		{
			Transform t = body.transform;

			List<Collider2D> own = new List<Collider2D>();
			float size = float.MaxValue;
			for (int i = 0; i < colliders.Count; i++)
			{
				if ((object)owners[i] != (object)body) continue;
				own.Add(colliders[i]);
				Shape2D s = colliders[i].Shape();
				size = Mathf.Min(size, Mathf.Min(s.max.x - s.min.x, s.max.y - s.min.y) * 0.5f);
			}

			Vector3 position = t.position;
			Vector2 delta = body.velocity * dt;
			if (own.Count == 0)
			{
				t.position = position + (Vector3)delta;
				return;
			}
			int steps = Mathf.Clamp(Mathf.CeilToInt(delta.magnitude / Mathf.Max(size * 0.5f, 0.01f)), 1, 50);
			for (int step = 0; step < steps; step++)
			{
				position += (Vector3)(body.velocity * (dt / steps));
				t.position = position;
				for (int iteration = 0; iteration < 4; iteration++)
				{
					bool pushed = false;
					foreach (Collider2D mine in own)
					{
						Shape2D self = mine.Shape();
						for (int i = 0; i < colliders.Count; i++)
						{
							Collider2D other = colliders[i];
							Rigidbody2D owner = owners[i];
							if ((object)owner == (object)body) continue;
							if (owner != null && connected.Contains((body, owner))) continue;
							Shape2D shape = other.Shape();
							if (shape.min.x > self.max.x || shape.max.x < self.min.x || shape.min.y > self.max.y || shape.max.y < self.min.y) continue;
							Vector2 normal;
							float depth;
							if (!Contact(self, shape, out normal, out depth)) continue;
							// Only the moving body is pushed out. The other collider's body keeps
							// its position and velocity and is separated only when its own turn
							// comes, so no momentum passes between two bodies. Unity's solver
							// exchanges impulses between colliding dynamic bodies.
							position += (Vector3)(normal * depth);
							t.position = position;
							float into = Vector2.Dot(body.velocity, normal);
							if (into < 0f) body.velocity -= into * normal;
							self = mine.Shape();
							pushed = true;
						}
					}
					if (!pushed) break;
				}
			}
		}
	}
}
