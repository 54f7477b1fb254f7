using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One ray of a sound: travels at its velocity, bounces off the level's walls until its bounces
/// are used, fades over its lifetime and leaves its path as segments for the SoundRenderManager.
/// </summary>
public class SoundWave {

	// Each bounce point is pulled back this far from the wall so the next ray starts outside it.
	const float WALL_SKIN = 0.01f;

	public LevelBuilder level;

	public Vector2 position;
	public Vector2 velocity;
	public Color color;
	public SoundType Type;

	public float startTime;
	public float maxLifetime;
	// The part of its lifetime still left: 1 at the start, 0 when it dies.
	public float lifetimeScaler;

	private float lineWidth;
	private int bouncesLeft;
	private Color lastColor;
	private SoundWaveSwitch currentSwitch;

	public void StartJourney(Vector2 position, Vector2 velocity, float lifetime, Color color, int maxBounces, float lineWidth, SoundType type) {
		this.position = position;
		this.velocity = velocity;
		this.maxLifetime = lifetime;
		this.color = color;
		this.bouncesLeft = maxBounces;
		this.lineWidth = lineWidth;
		this.Type = type;
		this.startTime = Time.time;
		this.lifetimeScaler = 1f;
		this.currentSwitch = null;
		this.lastColor = this.GetColorAt(position);
		this.level.activeSoundWaves.Add(this);
	}

	public void Update(float dt) {
		this.lifetimeScaler = 1f - (Time.time - this.startTime) / this.maxLifetime;
		if (this.lifetimeScaler <= 0f) {
			this.Die();
			return;
		}

		// The step's distance is walked ray by ray, reflecting at every wall it reaches.
		float distance = this.velocity.magnitude * dt;
		while (distance > 0f) {
			Vector2 direction = this.velocity.normalized;
			RaycastHit2D hit = Physics2D.Raycast(this.position, direction, distance, 1 << Layers.Default_int);
			if (hit.collider == null) {
				this.MoveTo(this.position + direction * distance);
				break;
			}

			this.MoveTo(hit.point - direction * WALL_SKIN);
			if (this.bouncesLeft <= 0) {
				this.Die();
				return;
			}
			this.bouncesLeft--;
			distance -= hit.fraction * distance;
			this.velocity = Vector2.Reflect(this.velocity, hit.normal);
		}

		foreach (Enemy enemy in this.level.enemies) {
			enemy.HearSound(this);
		}
	}

	void MoveTo(Vector2 point) {
		Color pointColor = this.GetColorAt(point);
		SoundWaveLine line = GlobalPools.soundWaveLinePool.GetObject();
		line.Set(this.position, point, this.lineWidth, Time.time + this.level.renderOptions.segmentLifetime, this.lastColor, pointColor);
		this.level.soundRenderManager.AddLine(line);
		this.position = point;
		this.lastColor = pointColor;
	}

	/// <summary>
	/// The faded colour at point, taken from the active sound areas there; entering a sound-wave
	/// switch's rect calls its OnWaveEnter once.
	/// </summary>
	Color GetColorAt(Vector2 point) {
		Color pointColor = this.color;
		SoundWaveSwitch waveSwitch = null;
		List<BucketItem> items = this.level.spacePartitioner.GetItems(this.level.spacePartitioner.BuildKey(point.x, point.y));
		if (items != null) {
			foreach (SoundAreaBucketItem item in items) {
				ISwitchable switchable = item.payload as ISwitchable;
				if (item.rect.Contains(point) && (switchable == null || switchable.IsActive)) {
					pointColor = this.level.renderOptions.GetAreaColor(item.payload.AreaType, pointColor);
					if (item.payload is SoundWaveSwitch) {
						waveSwitch = (SoundWaveSwitch) item.payload;
					}
				}
			}
		}

		if (waveSwitch != null && waveSwitch != this.currentSwitch) {
			waveSwitch.OnWaveEnter(this);
		}
		this.currentSwitch = waveSwitch;

		pointColor.a *= this.lifetimeScaler;
		return pointColor;
	}

	void Die() {
		this.End();
		this.level.deadWaves.Add(this);
	}

	public void End() {
		this.level.activeSoundWaves.Remove(this);
	}

	public void Return() {
		GlobalPools.soundWavePool.ReturnObject(this);
	}
}
