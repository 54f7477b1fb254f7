// Stand-in for the UnityEngine scripting API (engine not available): the 3D colliders that the menus' buttons and the
// tap trigger carry (Collider, BoxCollider, SphereCollider), with Collider.Raycast really hitting them along a Ray.
namespace UnityEngine
{
	internal struct Ray
	{
		Vector3 m_Origin, m_Direction;

		public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

		public Vector3 origin { get { return m_Origin; } }
		public Vector3 direction { get { return m_Direction; } }
		public Vector3 GetPoint(float distance) { return m_Origin + m_Direction * distance; }
	}

	internal struct RaycastHit
	{
		public float distance { get; internal set; }
		public Collider collider { get; internal set; }
	}

	public abstract class Collider : Component
	{
		public bool enabled = true;

		/// <summary>Distance along the ray (direction normalized) to this collider, or false.</summary>
		internal abstract bool Intersect(Ray ray, out float distance, out Vector3 normal);

		internal bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float t;
			Vector3 n;
			if (!enabled || !Intersect(ray, out t, out n) || t > distance) return false;
			hitInfo.collider = this;
			hitInfo.distance = t;
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 size = Vector3.one;

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			// In the box's local space the ray keeps its parameter, so the hit distance stays in world units.
			Vector3 o = transform.InverseTransformPoint(ray.origin);
			Vector3 d = transform.InverseTransformPoint(ray.origin + ray.direction) - o;
			Vector3 h = size * 0.5f;
			float near = float.NegativeInfinity, far = float.PositiveInfinity;
			int axis = 0;
			distance = 0f;
			normal = Vector3.zero;
			for (int i = 0; i < 3; i++)
			{
				if (Mathf.Abs(d[i]) < 1E-12f)
				{
					if (o[i] < -h[i] || o[i] > h[i]) return false;
					continue;
				}
				float t1 = (-h[i] - o[i]) / d[i], t2 = (h[i] - o[i]) / d[i];
				if (t1 > t2) { float tmp = t1; t1 = t2; t2 = tmp; }
				if (t1 > near) { near = t1; axis = i; }
				far = Mathf.Min(far, t2);
				if (near > far) return false;
			}
			if (far < 0f) return false;
			distance = Mathf.Max(near, 0f);
			Vector3 local = Vector3.zero;
			local[axis] = d[axis] > 0f ? -1f : 1f;
			normal = transform.rotation * local;
			return true;
		}
	}

	public class SphereCollider : Collider
	{
		public float radius = 0.5f;

		internal override bool Intersect(Ray ray, out float distance, out Vector3 normal)
		{
			Vector3 c = transform.TransformPoint(Vector3.zero);
			Vector3 s = transform.lossyScale;
			float r = radius * Mathf.Max(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z));
			Vector3 m = ray.origin - c;
			float b = Vector3.Dot(m, ray.direction), k = m.sqrMagnitude - r * r;
			float disc = b * b - k;
			distance = 0f;
			normal = Vector3.zero;
			if ((k > 0f && b > 0f) || disc < 0f) return false;
			distance = Mathf.Max(0f, -b - Mathf.Sqrt(disc));
			normal = (ray.GetPoint(distance) - c).normalized;
			return true;
		}
	}
}
