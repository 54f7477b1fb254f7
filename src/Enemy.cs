using UnityEngine;

/// <summary>
/// A monster that hears footstep sounds within its radius and walks to where they came from; its
/// own steps show as waves of waveColor. The player dies when it touches an active one
/// (PlayerController checks).
/// </summary>
public class Enemy : MonoBehaviour, ISwitchable {

	[HideInInspector]
	public LevelBuilder level;

	// Speeds are in units per physics step; acceleration is how much the speed grows per second.
	public float acceleration = 1f;
	public float topSpeed = 0.2f;
	// How near a wave must come to be heard: radius while calm, engagedRadius once it has heard one.
	public float radius = 30f;
	public float engagedRadius = 45f;
	// An engaged enemy that has stopped and heard nothing for this long calms down, unless always on.
	public float calmDownTime = 5f;
	public float distPerStep = 3f;
	public Color waveColor = Color.red;
	public AudioClip bigEnemyClip;

	[HideInInspector]
	public bool ignoreSounds;
	[HideInInspector]
	public bool alwaysOn;
	[HideInInspector]
	public bool isEngaged;
	[HideInInspector]
	public float lastSoundTime;
	[HideInInspector]
	public SoundKit.SKSound bigEnemySound;

	private bool _isActive = true;
	public bool IsActive {
		get {
			return this._isActive;
		}
		set {
			this._isActive = value;
		}
	}

	private Vector2 targetPosition;
	private bool isForced;
	private float speed;
	private float currentRadius;
	private float distanceWalked;
	private Vector2 lastPosition;

	void Awake() {
		this.targetPosition = this.transform.position;
		this.lastPosition = this.transform.position;
		this.currentRadius = this.radius;
	}

	void Start() {
		if (this.isEngaged) {
			this.UpdateRadius(this.engagedRadius);
		}
		if (this.bigEnemyClip != null) {
			this.bigEnemySound = SoundKit.instance.playSoundLooped(this.bigEnemyClip);
		}
	}

	void OnDestroy() {
		if (this.bigEnemySound != null) {
			this.bigEnemySound.stop();
		}
	}

	void Update() {
		if (!this.IsActive) {
			return;
		}
		if (this.isEngaged && !this.alwaysOn && this.speed == 0f && Time.time - this.lastSoundTime > this.calmDownTime) {
			this.isEngaged = false;
			this.UpdateRadius(this.radius);
		}

		this.distanceWalked += ((Vector2) this.transform.position - this.lastPosition).magnitude;
		this.lastPosition = this.transform.position;
		if (this.distanceWalked >= this.distPerStep) {
			this.distanceWalked = 0f;
			this.level.MakeSound(this.transform.position, 10, 0.5f, this.waveColor, 4, SoundType.CUSTOM);
		}
	}

	void FixedUpdate() {
		Vector2 toTarget = this.targetPosition - (Vector2) this.transform.position;
		bool arrived = toTarget.magnitude < 0.01f;
		this.isForced &= !arrived;
		if (!this.IsActive || arrived) {
			this.speed = 0f;
			this.rigidbody2D.velocity = Vector2.zero;
			return;
		}
		this.speed = Mathf.MoveTowards(this.speed, this.topSpeed, this.acceleration * Time.fixedDeltaTime);
		// The last step ends on the target instead of passing it.
		this.rigidbody2D.velocity = toTarget.normalized * Mathf.Min(this.speed, toTarget.magnitude) / Time.fixedDeltaTime;
	}

	/// <summary>
	/// A forced target is kept until it is reached, whatever the enemy hears on the way.
	/// </summary>
	public void SetTargetPosition(Vector2 position, bool isForced) {
		this.targetPosition = position;
		this.isForced = isForced;
	}

	public void UpdateRadius(float radius) {
		this.currentRadius = radius;
	}

	/// <summary>
	/// Called for every live wave each update. The waves of one sound start together, so a sound is
	/// heard once, by its first wave to come within reach; the enemy heads back along that wave to
	/// where it started (or to the wall in the way, if it bounced).
	/// </summary>
	public void HearSound(SoundWave wave) {
		if (!this.IsActive || this.ignoreSounds || wave.Type != SoundType.FOOTSTEP || wave.startTime <= this.lastSoundTime || (wave.position - (Vector2) this.transform.position).sqrMagnitude > this.currentRadius * this.currentRadius) {
			return;
		}
		this.lastSoundTime = Time.time;
		if (!this.isEngaged) {
			this.isEngaged = true;
			this.UpdateRadius(this.engagedRadius);
		}
		if (!this.isForced) {
			Vector2 source = wave.position - wave.velocity * (Time.time - wave.startTime);
			RaycastHit2D hit = Physics2D.Linecast(this.transform.position, source, 1 << Layers.Default_int);
			this.targetPosition = hit.collider != null ? hit.point : source;
		}
	}

	public void WakeUpAnim(float duration) {
		this.gameObject.FadeOutSprites(0f);
		this.gameObject.FadeInSprites(duration);
		this.level.MakeSound(this.transform.position, 30, duration, this.waveColor, 4, SoundType.CUSTOM);
	}

	public void PulseAnim() {
		this.level.MakeSound(this.transform.position, 60, 3f, this.waveColor, 4, SoundType.CUSTOM);
	}

	public void FadeOutAnim(float duration) {
		this.gameObject.FadeOutSprites(duration);
	}
}
