using UnityEngine;
using System.Collections;

/// <summary>
/// Moves its target through the waypoints in turn, over and over, each at that waypoint's speed,
/// waiting at a waypoint until the player enters the trigger it names. Plays the moving-object
/// sound while it moves; a deadly mover kills the player its target touches.
/// </summary>
public class ObjectMover : MonoBehaviour, ISwitchable {

	public bool isDeadly;

	private bool _isActive = true;
	public bool IsActive {
		get {
			return this._isActive;
		}
		set {
			this._isActive = value;
		}
	}

	private ObjectMoverWaypoint[] waypoints;
	private LevelBuilder level;
	private Transform target;
	private bool isMoving;
	private bool triggered;
	private SoundKit.SKSound sound;

	public void Init(ObjectMoverWaypoint[] waypoints, LevelBuilder level, Transform target) {
		this.waypoints = waypoints;
		this.level = level;
		this.target = target;
	}

	IEnumerator Start() {
		while (this.waypoints.Length > 0) {
			foreach (ObjectMoverWaypoint waypoint in this.waypoints) {
				while ((Vector2) this.target.position != waypoint.position) {
					this.isMoving = this.IsActive;
					if (this.IsActive) {
						Vector2 position = Vector2.MoveTowards(this.target.position, waypoint.position, waypoint.speed * Time.deltaTime);
						this.target.position = new Vector3(position.x, position.y, this.target.position.z);
					}
					yield return 0;
				}
				this.isMoving = false;

				// Triggers are looked up only here, as every object exists by now.
				if (!string.IsNullOrEmpty(waypoint.triggerName)) {
					ScriptTrigger trigger = this.level.GetTrigger(waypoint.triggerName);
					this.triggered = false;
					trigger.OnEnterTrigger += this.HandleOnEnterTrigger;
					while (!this.triggered) {
						yield return 0;
					}
					trigger.OnEnterTrigger -= this.HandleOnEnterTrigger;
				}
			}
		}
	}

	void HandleOnEnterTrigger(ScriptTrigger trigger) {
		this.triggered = true;
	}

	void Update() {
		PlayerController player = this.level.gameController.player;
		Vector2 diff = this.target.position - player.transform.position;

		if (this.isMoving && this.sound == null && this.level.options.movingObjectSound != null) {
			this.sound = SoundKit.instance.playSoundLooped(this.level.options.movingObjectSound);
		}
		if (!this.isMoving) {
			this.StopSound();
		}
		if (this.sound != null) {
			// Louder as the player comes nearer, panned toward the side the target is on.
			this.sound.Volume = 1f - Mathf.InverseLerp(this.level.options.movingObjectAudioRange.min, this.level.options.movingObjectAudioRange.max, diff.magnitude);
			this.sound.Pan = Mathf.Sign(diff.x) * Mathf.InverseLerp(this.level.options.movingObjectPanRange.min, this.level.options.movingObjectPanRange.max, Mathf.Abs(diff.x));
		}

		if (this.isDeadly && this.IsActive && player.gameObject.activeSelf && System.Array.IndexOf(Physics2D.OverlapCircleAll(player.transform.position, player.contactRadius), this.target.collider2D) >= 0) {
			player.Die(PlayerController.DeathType.Mover);
		}
	}

	void StopSound() {
		if (this.sound != null) {
			this.sound.stop();
			this.sound = null;
		}
	}

	void OnDestroy() {
		this.StopSound();
	}
}
