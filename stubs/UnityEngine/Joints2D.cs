// Stand-in for the UnityEngine scripting API (engine not available): the 2D joints the level select's boxes use
// (SpringJoint2D). A joint pulls its own Rigidbody2D's origin toward connectedAnchor, which is a point on
// connectedBody when one is set and a world point otherwise; Physics2D.Simulate solves the joints on the bodies'
// velocities each fixed step.
namespace UnityEngine
{
	public abstract class Joint2D : Behaviour
	{
		public Rigidbody2D connectedBody;

		internal float accumulated;

		internal Rigidbody2D body { get { return GetComponent<Rigidbody2D>(); } }

		internal abstract void SolveVelocity(float dt);
	}

	public abstract class AnchoredJoint2D : Joint2D
	{
		public Vector2 connectedAnchor;
	}

	public class SpringJoint2D : AnchoredJoint2D
	{
		public float distance = 1f;
		/// <summary>Oscillations per second; 0 makes the joint rigid.</summary>
		public float frequency = 10f;

		static float InverseMass(Rigidbody2D body) { return body == null ? 0f : 1f / body.mass; }

		/// <summary>A soft distance constraint (as Box2D's): the anchors are pulled toward distance apart.</summary>
		internal override void SolveVelocity(float dt)
		{
			Rigidbody2D a = body, b = connectedBody;
			if (a == null) return;
			Vector2 target = b != null ? (Vector2)b.transform.TransformPoint(connectedAnchor) : connectedAnchor;
			Vector2 d = (Vector2)transform.TransformPoint(Vector3.zero) - target;
			float length = d.magnitude;
			if (length < 1E-06f) return;
			Vector2 n = d / length;
			float stretch = length - distance;
			float invA = InverseMass(a), invB = InverseMass(b);
			if (invA + invB == 0f) return;
			float gamma = 0f, bias = 0.2f * stretch / dt;
			if (frequency > 0f)
			{
				float mass = 1f / (invA + invB);
				float omega = 2f * Mathf.PI * frequency;
				float k = mass * omega * omega;
				gamma = dt * (dt * k);
				gamma = gamma != 0f ? 1f / gamma : 0f;
				bias = stretch * dt * k * gamma;
			}
			Vector2 vb = b != null ? b.velocity : Vector2.zero;
			float impulse = -(Vector2.Dot(n, a.velocity - vb) + bias + gamma * accumulated) / (invA + invB + gamma);
			accumulated += impulse;
			a.velocity += invA * impulse * n;
			if (b != null) b.velocity -= invB * impulse * n;
		}
	}
}
