using UnityEngine;

/// <summary>
/// Struct that represents a touch event in a way that we can cache and save it
/// (the standard Unity Mobile API Touch struct is read only).
/// It also has some other useful extra properties.
/// </summary>
public struct tk2dUITouch {
	/// <summary>
	/// Fixed finger id for the mouse pointer, kept apart from real touch ids.
	/// </summary>
	public const int MOUSE_POINTER_FINGER_ID = 9999;
			
	/// <summary>
	/// : this() lets the struct constructor set auto-properties before all backing fields are
	/// assigned.
	/// </summary>
	public tk2dUITouch(TouchPhase _phase, int _fingerId, Vector2 _position, Vector2 _deltaPosition, float _deltaTime) : this() {
		phase = _phase;
		fingerId = _fingerId;
		position = _position;
		deltaPosition = _deltaPosition;
		deltaTime = _deltaTime;
	}
	
	public tk2dUITouch(Touch touch) : this() {
		phase = touch.phase;
		fingerId = touch.fingerId;
		position = touch.position;
		deltaPosition = touch.deltaPosition;
		deltaTime = touch.deltaTime;
	}
	
	public TouchPhase phase { get; private set; }
	public int fingerId { get; private set; }
	public Vector2 position { get; private set; }
	/// <summary>
	/// Only deltaPosition can be changed after a touch is cached.
	/// </summary>
	public Vector2 deltaPosition { get; set; }
	public float deltaTime { get; private set; } // set by ButtonState, no need to worry about setting it

	public override string ToString() {
		return phase.ToString() + "," + fingerId + "," + position + "," + deltaPosition + "," + deltaTime;
	}
}
