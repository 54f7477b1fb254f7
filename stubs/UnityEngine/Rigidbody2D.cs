// Stand-in for the UnityEngine scripting API (engine not available): Rigidbody2D, moved by Physics2D.Simulate on every
// fixed step (velocity, forces, mass, drag, gravityScale; it is never turned, so fixedAngle always holds).
namespace UnityEngine
{
	public class Rigidbody2D : Component
	{
		public Vector2 velocity;
		public float drag = 0f;
		public float gravityScale = 1f;
		public bool fixedAngle;

		float m_Mass = 1f;
		internal Vector2 force;

		public float mass { get { return m_Mass; } set { m_Mass = Mathf.Max(0.0001f, value); } }

		/// <summary>Acts over the next fixed step, as acceleration force / mass.</summary>
		public void AddForce(Vector2 force) { this.force += force; }
	}
}
