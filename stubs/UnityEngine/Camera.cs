// Stand-in for the UnityEngine scripting API (engine not available): Camera, with the screen/viewport/world conversions
// computed from its transform, projection and Screen.width/height. Nothing is drawn.
namespace UnityEngine
{
	public class Camera : Behaviour
	{
		public bool orthographic;
		public float orthographicSize = 5f;
		/// <summary>Vertical field of view in degrees (perspective cameras).</summary>
		internal float fieldOfView = 60f;
		internal float nearClipPlane = 0.3f;
		internal float farClipPlane = 1000f;

		/// <summary>The first enabled camera tagged MainCamera.</summary>
		internal static Camera main
		{
			get
			{
				foreach (Camera c in PlayerLoop.Active<Camera>()) if (c.tag == "MainCamera") return c;
				return null;
			}
		}

		/// <summary>Width over height of the screen.</summary>
		internal float aspect
		{
			get { return Screen.height > 0 ? (float)Screen.width / Screen.height : 1f; }
		}

		float HalfHeightAt(float distance)
		{
			return orthographic ? orthographicSize : Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad) * distance;
		}

		/// <summary>Viewport x, y run 0..1 across the screen; z is the distance in front of the camera.</summary>
		internal Vector3 ViewportToWorldPoint(Vector3 position)
		{
			float h = HalfHeightAt(position.z);
			Vector3 local = new Vector3((position.x * 2f - 1f) * h * aspect, (position.y * 2f - 1f) * h, position.z);
			return transform.position + transform.rotation * local;
		}

		/// <summary>Screen pixels from the bottom left; z is the distance in front of the camera.</summary>
		public Vector3 ScreenToWorldPoint(Vector3 position)
		{
			return ViewportToWorldPoint(new Vector3(position.x / Screen.width, position.y / Screen.height, position.z));
		}

		internal Ray ScreenPointToRay(Vector3 position)
		{
			if (orthographic)
				return new Ray(ScreenToWorldPoint(new Vector3(position.x, position.y, nearClipPlane)), transform.rotation * Vector3.forward);
			return new Ray(transform.position, ScreenToWorldPoint(new Vector3(position.x, position.y, 1f)) - transform.position);
		}
	}
}
