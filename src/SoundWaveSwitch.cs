/*
 * A sound-reactive area that toggles named targets when a strong footstep wave reaches it, and
 * otherwise flickers hint objects.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundWaveSwitch : MonoBehaviour, ISwitchable, ISoundArea {

	public LevelBuilder level;

	public Rect rect;

	public List<string> targetNames = new List<string>();
	public List<string> hintTargetNames = new List<string>();

	private bool _isActive = true;
	public bool IsActive {
		get {
			return this._isActive;
		}
		set {
			this._isActive = value;
			this.enabled = value;
		}
	}

	private bool activated = false;
	private float activationDelay = 0;

	private float timeBetweenHints = 0.3f;
	private float lastHintTime;

	private float lastWaveTime;

	public float lifetimeThreshold = 0.7f;

	public uint AreaType {
		get {
			// Bit 4, value 16, identifies this kind of area.
			return (uint) (1 << 4);
		}
	}

	void Update() {
		if (this.activated) {
			this.activationDelay -= Time.deltaTime;
			if (this.activationDelay < 0) {
				this.Activate();
				this.activated = false;
			}
		}
	}

	public void Activate() {
		foreach (string name in this.targetNames) {
			var go = this.level.GetNamedObject(name);
			if (go != null) {
				Switch.ToggleObject(go);
			}
		}
	}

	public void OnWaveEnter(SoundWave wave) {
		// Only long footstep waves still above lifetimeThreshold trigger. Assigning the field
		// rather than IsActive keeps the component enabled, so Update can count down the 0.3 s
		// before Activate.
		if (wave.Type == SoundType.FOOTSTEP && wave.maxLifetime > 3f && wave.lifetimeScaler > this.lifetimeThreshold) {
			this._isActive = false;
			this.activated = true;
			this.activationDelay = 0.3f;
		} else {
			// Hints are limited to one per 0.3 s. The startTime check ignores repeated entries
			// from the same or older waves.
			if (Time.time - this.lastHintTime > this.timeBetweenHints && wave.startTime > this.lastWaveTime) {
				this.ShowHint();
				this.lastWaveTime = wave.startTime;
			}
		}
	}

	void ShowHint() {
		this.lastHintTime = Time.time;
		if (this.hintTargetNames.Count > 0) {
			// Toggles one randomly chosen hint target per hint.
			var go = this.level.GetNamedObject(this.hintTargetNames[Random.Range(0, this.hintTargetNames.Count)]);
			if (go != null) {
				Switch.ToggleObject(go);
			}
		}
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.cyan;
		Gizmos.DrawWireCube(rect.center, rect.size);
	}


}
