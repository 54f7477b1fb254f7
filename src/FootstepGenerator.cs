using UnityEngine;

/// <summary>
/// Unseen feet: as its object is moved (by an ObjectMover), it leaves the player's footprints and
/// footstep sounds every distPerFootstep.
/// </summary>
public class FootstepGenerator : MonoBehaviour {

	public LevelBuilder level;
	public GameController gameController;
	public float distPerFootstep = 3f;

	private Vector2 lastPosition;
	private float distance;
	private bool isLeftFoot;

	/// <summary>
	/// Runs after the whole level is built, when a mover may already have placed the object.
	/// </summary>
	public void Init() {
		this.lastPosition = this.transform.position;
	}

	void Update() {
		Vector2 position = this.transform.position;
		Vector2 step = position - this.lastPosition;
		this.lastPosition = position;
		this.distance += step.magnitude;

		if (this.distance >= this.distPerFootstep && step != Vector2.zero) {
			this.distance = 0f;
			this.isLeftFoot = !this.isLeftFoot;
			this.gameController.player.MakeFootstep(position, Mathf.Atan2(step.y, step.x), this.isLeftFoot, false);
		}
	}
}
