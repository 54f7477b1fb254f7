// Stand-in for the UnityEngine scripting API (engine not available): the 2D colliders (Collider2D, BoxCollider2D,
// CircleCollider2D, EdgeCollider2D) and PhysicsMaterial2D; each collider gives its shape in world space through its
// transform chain, which Physics2D casts rays against and moves bodies against.
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>A collider's surface (no bounciness: a body loses its velocity into it).</summary>
	public class PhysicsMaterial2D : Object { }

	/// <summary>A collider's shape in world space: a circle, a closed convex polygon, or an open chain of segments.</summary>
	internal sealed class Shape2D
	{
		public bool isCircle;
		public bool closed;
		public Vector2 center;
		public float radius;
		public Vector2[] points;
		public Vector2 min, max;
		public float z;
	}

	public abstract class Collider2D : Behaviour
	{
		public PhysicsMaterial2D sharedMaterial;

		/// <summary>The Rigidbody2D on this object or the nearest parent, null when the collider is static.</summary>
		internal Rigidbody2D attachedRigidbody
		{
			get
			{
				for (Transform t = transform; t != null; t = t.parent)
				{
					Rigidbody2D body = t.GetComponent<Rigidbody2D>();
					if (body != null) return body;
				}
				return null;
			}
		}

		[System.NonSerialized] Shape2D m_Shape;
		[System.NonSerialized] Transform[] m_Chain;
		[System.NonSerialized] Vector3[] m_Positions, m_Scales;
		[System.NonSerialized] Quaternion[] m_Rotations;

		internal abstract Shape2D GetShape();

		/// <summary>Forgets the world shape after a change of size, radius or points.</summary>
		internal void Invalidate() { m_Shape = null; }

		/// <summary>The world shape, computed again whenever a transform up the parent chain has changed.</summary>
		internal Shape2D Shape()
		{
			if (m_Shape != null && SamePose()) return m_Shape;
			List<Transform> chain = new List<Transform>();
			for (Transform t = transform; t != null; t = t.parent) chain.Add(t);
			m_Chain = chain.ToArray();
			m_Positions = new Vector3[m_Chain.Length];
			m_Scales = new Vector3[m_Chain.Length];
			m_Rotations = new Quaternion[m_Chain.Length];
			for (int i = 0; i < m_Chain.Length; i++)
			{
				m_Positions[i] = m_Chain[i].localPosition;
				m_Scales[i] = m_Chain[i].localScale;
				m_Rotations[i] = m_Chain[i].localRotation;
			}
			m_Shape = GetShape();
			m_Shape.z = transform.position.z;
			return m_Shape;
		}

		bool SamePose()
		{
			int i = 0;
			for (Transform t = transform; t != null; t = t.parent, i++)
			{
				if (i >= m_Chain.Length || !ReferenceEquals(t, m_Chain[i])) return false;
				if (!m_Positions[i].Equals(t.localPosition) || !m_Scales[i].Equals(t.localScale) || !m_Rotations[i].Equals(t.localRotation)) return false;
			}
			return i == m_Chain.Length;
		}

		internal Shape2D Polygon(Vector2[] local, bool closed)
		{
			Shape2D s = new Shape2D();
			s.closed = closed;
			s.points = new Vector2[local.Length];
			for (int i = 0; i < local.Length; i++) s.points[i] = transform.TransformPoint(local[i]);
			s.min = s.max = s.points.Length > 0 ? s.points[0] : (Vector2)transform.position;
			foreach (Vector2 p in s.points) { s.min = Vector2.Min(s.min, p); s.max = Vector2.Max(s.max, p); }
			Vector2 sum = Vector2.zero;
			foreach (Vector2 p in s.points) sum += p;
			s.center = s.points.Length > 0 ? sum / s.points.Length : s.min;
			return s;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		Vector2 m_Size = new Vector2(1f, 1f);

		public Vector2 size { get { return m_Size; } set { m_Size = value; Invalidate(); } }

		internal override Shape2D GetShape()
		{
			Vector2 h = size * 0.5f;
			return Polygon(new Vector2[] {
				new Vector2(-h.x, -h.y), new Vector2(h.x, -h.y),
				new Vector2(h.x, h.y), new Vector2(-h.x, h.y) }, true);
		}
	}

	public class CircleCollider2D : Collider2D
	{
		float m_Radius = 0.5f;

		public float radius { get { return m_Radius; } set { m_Radius = value; Invalidate(); } }

		internal override Shape2D GetShape()
		{
			Shape2D s = new Shape2D();
			s.isCircle = true;
			s.center = transform.TransformPoint(Vector3.zero);
			Vector3 scale = transform.lossyScale;
			s.radius = radius * Mathf.Max(Mathf.Abs(scale.x), Mathf.Abs(scale.y));
			s.min = s.center - new Vector2(s.radius, s.radius);
			s.max = s.center + new Vector2(s.radius, s.radius);
			return s;
		}
	}

	public class EdgeCollider2D : Collider2D
	{
		Vector2[] m_Points = { new Vector2(-0.5f, 0f), new Vector2(0.5f, 0f) };

		/// <summary>The chain's points in the collider's local space; a copy either way.</summary>
		public Vector2[] points
		{
			get { return (Vector2[])m_Points.Clone(); }
			set { m_Points = value == null ? new Vector2[0] : (Vector2[])value.Clone(); Invalidate(); }
		}

		internal override Shape2D GetShape() { return Polygon(m_Points, false); }
	}
}
