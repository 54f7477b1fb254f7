/*
 * Each LateUpdate, eases this object's x and y toward the target's with SmoothDamp while keeping
 * its own z.
 */
using UnityEngine;

public class FollowTarget : MonoBehaviour
{
	public Transform target;
	public float minRadius = 0.5f;
	public float speed = 0.1f;

	/// <summary>
	/// Holds the per-axis velocity that SmoothDamp carries between frames; speed is passed as its
	/// smooth time.
	/// </summary>
	private Vector3 smoothVelocity;

	void Start ()
	{
	
	}
	
	void LateUpdate ()
	{
		if (target == null)
			return;
	
		Vector3 targetPos = target.position;
		Vector3 currentPos = transform.position;

		Vector3 newPos = new Vector3 ();
		newPos.x = Mathf.SmoothDamp (currentPos.x, targetPos.x, ref smoothVelocity.x, speed);
		newPos.y = Mathf.SmoothDamp (currentPos.y, targetPos.y, ref smoothVelocity.y, speed);
		newPos.z = currentPos.z;

		transform.position = newPos;

	}
}
