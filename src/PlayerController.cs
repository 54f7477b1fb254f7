using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The player: moved by its two input components, leaves footprints and footstep waves as it
/// walks, taps and throws rocks, and each frame checks the level for exits, traps, enemies,
/// treasures and rock pickups.
/// </summary>
public class PlayerController : MonoBehaviour {

	public enum DeathType { Enemy, Trap, Mover }

	public GameController gameController;

	public float moveSpeed = 12f;
	public float waterSpeedPenalty = 0.5f;
	// How near (from the centre) an enemy's collider must come to kill.
	public float contactRadius = 1.5f;

	public float distPerFootstep = 3f;
	public float footSpacing = 0.4f;
	public int footstepWaves = 20;
	public float footstepLifetime = 1f;
	// Sneaking steps make this share of the waves, lifetime, volume and footprint brightness.
	public float sneakVolume = 0.4f;
	public List<AudioClip> leftSounds = new List<AudioClip>();
	public List<AudioClip> rightSounds = new List<AudioClip>();

	public float tapChargeTime = 1f;
	public int minTapWaves = 30;
	public int maxTapWaves = 80;
	public float minTapLifetime = 1.5f;
	public float maxTapLifetime = 4f;
	public AudioClip tapSound;

	public AudioClip treasureSound;
	public AudioClip deathSound;
	public AudioClip monsterSound;
	// Engaged enemies are heard from this far, louder as they come nearer.
	public float monsterSoundRange = 60f;

	[HideInInspector]
	public float angle;
	[HideInInspector]
	public bool isMoving;
	[HideInInspector]
	public bool isSneaking;
	[HideInInspector]
	public float movementSpeedPenalty = 1f;
	[HideInInspector]
	public float footstepDistanceAccumulator;
	[HideInInspector]
	public bool isPressingTap;
	[HideInInspector]
	public bool isThrowing;
	[HideInInspector]
	public int rockCount;
	[HideInInspector]
	public bool collectedTreasure;
	[HideInInspector]
	public bool isDead;

	public event System.Action<float> OnTap;

	private PlayerControllerInput controllerInput;
	private PlayerTouchInput touchInput;
	private PlayerThrowController throwController;
	private Vector2 movement;
	private Vector2 lastPosition;
	private bool isLeftFoot;
	private float tapStartTime;
	private float tapPower = -1f;
	private SoundKit.SKSound monsterSoundInstance;
	private List<FootprintController> footprints = new List<FootprintController>();

	void Awake() {
		this.controllerInput = GetComponent<PlayerControllerInput>();
		this.touchInput = GetComponent<PlayerTouchInput>();
		this.throwController = GetComponent<PlayerThrowController>();
	}

	public void Init(Vector2 position, float angle) {
		this.transform.position = position;
		this.lastPosition = position;
		this.angle = angle;
		this.isDead = false;
		this.rockCount = 0;
		this.footstepDistanceAccumulator = 0f;
		this.ResetMovement();
		this.controllerInput.Init();
		this.touchInput.Init();
	}

	void Update() {
		if (this.isDead) {
			return;
		}
		// The inputs set the movement again every frame.
		this.isMoving = false;
		this.controllerInput.UpdateInput();
		this.touchInput.UpdateInput();
		this.Move();
		this.UpdateMonsterSound();
		this.CheckLevel();
	}

	public void SetMovement(float x, float y) {
		this.movement = new Vector2(x, y);
		this.isMoving = true;
	}

	/// <summary>
	/// The distance really walked (walls stop the body) makes the footsteps.
	/// </summary>
	void Move() {
		Vector2 position = this.transform.position;
		this.footstepDistanceAccumulator += (position - this.lastPosition).magnitude;
		this.lastPosition = position;

		bool inWater = false;
		foreach (DeepWater water in this.gameController.level.deepWaters) {
			inWater |= water.rect.Contains(position);
		}

		if (this.isMoving) {
			this.angle = Mathf.Atan2(this.movement.y, this.movement.x);
		}
		this.rigidbody2D.velocity = this.isMoving ? this.movement * this.moveSpeed * this.movementSpeedPenalty * (inWater ? this.waterSpeedPenalty : 1f) : Vector2.zero;

		if (this.footstepDistanceAccumulator >= this.distPerFootstep) {
			this.footstepDistanceAccumulator = 0f;
			this.isLeftFoot = !this.isLeftFoot;
			this.MakeFootstep(position, this.angle, this.isLeftFoot, this.isSneaking && !inWater);
		}
	}

	/// <summary>
	/// A footprint beside position, footstep waves and the footstep sound, blended with the sounds
	/// of the ground underfoot. FootstepGenerator makes its steps here too.
	/// </summary>
	public void MakeFootstep(Vector2 position, float angle, bool isLeft, bool isSneaking) {
		LevelBuilder level = this.gameController.level;
		float volume = isSneaking ? this.sneakVolume : 1f;
		position += new Vector2(-Mathf.Sin(angle), Mathf.Cos(angle)) * (isLeft ? this.footSpacing : -this.footSpacing);

		FootprintController footprint = level.footprintPool.GetObject();
		footprint.Init(level, this.footprints, position, angle, isLeft ? FootprintController.FootprintType.Left : FootprintController.FootprintType.Right, level.renderOptions.normalLineColor);
		footprint.alphaCap = volume;

		level.MakeSound(position, Mathf.RoundToInt(this.footstepWaves * volume), this.footstepLifetime * volume, level.renderOptions.normalLineColor, 4, SoundType.FOOTSTEP);

		Ground ground = null;
		float blend = 0f;
		foreach (Ground candidate in level.GetComponentsInChildren<Ground>()) {
			if (candidate.GetBlend(position) > blend) {
				ground = candidate;
				blend = candidate.GetBlend(position);
			}
		}
		if (ground != null) {
			this.PlayRandomSound(isLeft ? ground.leftSounds : ground.rightSounds, volume * blend);
		}
		this.PlayRandomSound(isLeft ? this.leftSounds : this.rightSounds, volume * (1f - blend));

		RAC7Analytics.OnFootstep(isSneaking);
	}

	void PlayRandomSound(List<AudioClip> sounds, float volume) {
		if (sounds.Count > 0 && volume > 0f) {
			SoundKit.instance.playSound(sounds[Random.Range(0, sounds.Count)], volume);
		}
	}

	public void OnPressTap() {
		this.isPressingTap = true;
		this.tapStartTime = Time.time;
		this.tapPower = -1f;
	}

	/// <summary>
	/// The press ends; its power is kept for OnReleaseTap, which makes the sound.
	/// </summary>
	public void OnTapUp() {
		if (this.isPressingTap) {
			this.isPressingTap = false;
			this.tapPower = Mathf.Clamp01((Time.time - this.tapStartTime) / this.tapChargeTime);
		}
	}

	/// <summary>
	/// The longer the tap was held (up to tapChargeTime), the more and the longer-lived its waves.
	/// </summary>
	public void OnReleaseTap() {
		this.OnTapUp();
		if (this.tapPower < 0f || this.isDead) {
			return;
		}
		float power = this.tapPower;
		this.tapPower = -1f;

		LevelBuilder level = this.gameController.level;
		level.MakeSound(this.transform.position, Mathf.RoundToInt(Mathf.Lerp(this.minTapWaves, this.maxTapWaves, power)), Mathf.Lerp(this.minTapLifetime, this.maxTapLifetime, power), level.renderOptions.normalLineColor, 4, SoundType.FOOTSTEP);
		SoundKit.instance.playSound(this.tapSound, Mathf.Lerp(0.5f, 1f, power));
		RAC7Analytics.OnTap(power, this.transform.position);

		if (this.OnTap != null) {
			this.OnTap(power);
		}
	}

	/// <summary>
	/// True when a rock was thrown: there was one left and none is in flight.
	/// </summary>
	public bool ThrowRock(Vector2 direction) {
		if (this.rockCount <= 0 || this.isThrowing) {
			return false;
		}
		this.rockCount--;
		this.throwController.Throw(direction);
		return true;
	}

	void CheckLevel() {
		LevelBuilder level = this.gameController.level;
		Vector2 position = this.transform.position;

		foreach (ExitPoint exit in level.exitPoints) {
			if (exit.rect.Contains(position)) {
				this.gameController.WinLevel();
				return;
			}
		}

		foreach (Trap trap in level.traps) {
			if (trap.IsActive && trap.rect.Contains(position)) {
				this.Die(DeathType.Trap);
				return;
			}
		}

		foreach (Collider2D other in Physics2D.OverlapCircleAll(position, this.contactRadius)) {
			Enemy enemy = other.GetComponent<Enemy>();
			if (enemy != null && enemy.IsActive) {
				this.Die(DeathType.Enemy);
				return;
			}
		}

		foreach (TreasurePickup treasure in level.treasures) {
			if (treasure.rect.Contains(position)) {
				treasure.Pickup(this);
			}
		}

		foreach (RockPickup pickup in level.rockPickups.ToArray()) {
			if (pickup.rect.Contains(position)) {
				pickup.Pickup(this);
			}
		}
	}

	public void Die(DeathType type) {
		if (this.isDead) {
			return;
		}
		this.isDead = true;
		this.rigidbody2D.velocity = Vector2.zero;
		this.StopMonsterSound();
		this.gameController.level.MakeSound(this.transform.position, 60, 2f, this.gameController.renderOptions.deathColor, 4, SoundType.CUSTOM);
		SoundKit.instance.playSound(this.deathSound);
		RAC7Analytics.OnDeath(type, this.transform.position);
		this.gameController.LoseLevel();
	}

	public void ResetMovement() {
		this.isMoving = false;
		this.isPressingTap = false;
		this.tapPower = -1f;
		this.movement = Vector2.zero;
		this.rigidbody2D.velocity = Vector2.zero;
	}

	/// <summary>
	/// The monster sound loops while an active, engaged enemy is within monsterSoundRange.
	/// </summary>
	void UpdateMonsterSound() {
		float volume = 0f;
		foreach (Enemy enemy in this.gameController.level.enemies) {
			if (enemy.IsActive && enemy.isEngaged) {
				volume = Mathf.Max(volume, 1f - Vector2.Distance(enemy.transform.position, this.transform.position) / this.monsterSoundRange);
			}
		}
		if (volume <= 0f) {
			this.StopMonsterSound();
			return;
		}
		if (this.monsterSoundInstance == null) {
			this.monsterSoundInstance = SoundKit.instance.playSoundLooped(this.monsterSound, volume);
		}
		this.monsterSoundInstance.Volume = volume;
	}

	public void StopMonsterSound() {
		if (this.monsterSoundInstance != null) {
			this.monsterSoundInstance.stop();
			this.monsterSoundInstance = null;
		}
	}
}
