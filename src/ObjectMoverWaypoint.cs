using UnityEngine;

/// <summary>
/// One stop of an ObjectMover: where to go, how fast to get there (units per second), and the
/// trigger to wait for once there (none when empty).
/// </summary>
public class ObjectMoverWaypoint {
	public Vector2 position;
	public float speed;
	public string triggerName;
}
