/*
 * Emits bursts of visual sound waves through level.MakeSound on a countdown timer, optionally with
 * audio whose volume and pan follow the player's distance. Update decrements timeUntilBurst and
 * calls GenerateSound when it passes zero. numBursts of -1 means unlimited; any other value counts
 * down and disables the component at zero. The IsActive setter either simply enables or disables
 * the generator, or, when isLooping is false, re-arms a fresh run of burstsPerActivation bursts.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundGenerator : MonoBehaviour, ISwitchable {

    public LevelBuilder level;

    public bool isLooping = true;
    public int burstsPerActivation = -1;
    public int numBursts = -1;
    public int numWaves = 20;
	public int maxBounces = 4;
	public Color color = Color.white;
	public float lifetime = 1f;
	public float frequency = 2f;
	public float frequencyRandomness;
	public float initialDelay;
	public float initialRandomDelay;
	public float positionRandomness;
	public bool audioLoop;
	public string[] soundNames;
	public bool allowOverlap;
	public float outerRadius = 200f;
	public float innerRadius = 25f;
	public float panWidth = 75f;
	public bool scaleWaveLifetime;
	public bool scaleNumWaves;

	private bool _isActive = true;
	public bool IsActive {
		get {
			return this._isActive;
		}
		set {
			// Turning on with audioLoop starts a looped sound unless one is already playing.
			if(value && this.audioLoop && this.currentAudio == null && this.GetAudioClip()) {
				this.currentAudio = SoundKit.instance.playSoundLooped(this.GetAudioClip());
				this.ApplyAudioProperties();
			}
			if (this.isLooping) {
				this._isActive = value;
				this.enabled = value;
				if (!this._isActive && this.currentAudio != null && this.audioLoop) {
					this.currentAudio.stop();
					this.currentAudio = null;
				}
			} else {
				// _isActive is forced to true below, so assigning false (as a toggle does) re-arms
				// every time, while assigning true only disables the component.
				if (this._isActive == value) {
                    this.enabled = false;
					return;
				}
				this._isActive = true;
                this.enabled = true;
				this.numBursts = this.burstsPerActivation;
				this.timeUntilBurst = this.initialDelay + Random.value * this.initialRandomDelay;
                this.hasPlayedSound = false;
			}
		}
	}

	[HideInInspector] public float timeUntilBurst;
	[HideInInspector] public AudioClip audioClip;

	private int lastSpawnIndex = -1;
	public List<Transform> spawnPoints = new List<Transform>();

	private bool hasPlayedSound;
	public SoundKit.SKSound currentAudio;

	private float _currentVolume = 1f;
	private float _currentPan;

    void Awake() {
        this.timeUntilBurst = this.initialDelay + Random.value * this.initialRandomDelay;
    }

	public void GenerateSound() {

		Vector3 spawnPoint = Vector3.zero;
		if (this.spawnPoints.Count > 0) {
			int index = 0;
			// Up to ten random picks are tried to avoid repeating the last point. With a single
			// point, every pick is 0 and it is used anyway.
			for (int i = 0; i < 10; ++i) {
                index = Random.Range(0, this.spawnPoints.Count);
				if (index != this.lastSpawnIndex) {
                    break;
				}
			}
			spawnPoint = this.spawnPoints[index].position;
			this.lastSpawnIndex = index;
		} else {
			spawnPoint = this.transform.position;
		}

		if (positionRandomness > 0) {
			spawnPoint += (Vector3)(Random.insideUnitCircle * positionRandomness);
		}

		var soundType = (this.color == this.level.renderOptions.normalLineColor ? SoundType.FOOTSTEP : SoundType.BUTTON_PRESS);
		var scaledLifetime = this.lifetime;
		var scaledNumWaves = this.numWaves;
		if (this.scaleWaveLifetime) {
			// Scales by the bursts remaining, counted before Update decrements them. With 10 per
			// activation, the first burst uses the full lifetime and the last uses 1/10 of it.
			scaledLifetime *= (float) this.numBursts / this.burstsPerActivation;
		}
		if (this.scaleNumWaves) {
			scaledNumWaves = Mathf.RoundToInt(scaledNumWaves * ((float) this.numBursts / this.burstsPerActivation));
		}
		this.level.MakeSound(spawnPoint, scaledNumWaves, scaledLifetime, this.color, this.maxBounces, soundType);
		// Audio plays here only when the clip is not looped, and only once per activation in
		// non-looping mode.
		if (this.soundNames != null && this.soundNames.Length > 0 && !this.hasPlayedSound && !this.audioLoop) {
			if (this.allowOverlap || this.currentAudio == null) {
				this.currentAudio = SoundKit.instance.playSound(this.GetAudioClip());
				var thisAudio = this.currentAudio;
				this.currentAudio.setCompletionHandler(() => {
					// Clears only if no newer sound has replaced this one, so an overlapping clip
					// stays tracked.
					if (this.currentAudio == thisAudio) {
						this.currentAudio = null;
					}
				});
				this.ApplyAudioProperties();
                if (!this.isLooping) {
    				this.hasPlayedSound = true;
                }
			}
		}
	}
		
	AudioClip GetAudioClip() {
		if (this.audioClip == null) {
	        var name = this.soundNames[Random.Range(0, this.soundNames.Length)];
	        return SoundDatabase.instance.GetClipByName(name);
		} 
        return this.audioClip;
	}

	[ContextMenu("Generate Sound")]
	void TestSound() {
		this.GenerateSound();
	}

	[ContextMenu("Trigger")]
	void _ToggleIsActive() {
		this.IsActive = !this.IsActive;
	}

	void ApplyAudioProperties() {
		var diff = this.level.gameController.player.transform.position - this.transform.position;
		var dist = ((Vector2) diff).magnitude;
		// diff runs from source to player. With panWidth 75, a player 75 units to the right gives
		// pan -1. Volume is 1 inside innerRadius and 0 beyond outerRadius. A planar distance of
		// 112.5 with radii 25 and 200 gives 0.5.
		this._currentPan = Mathf.Clamp(-diff.x / this.panWidth, -1, 1);
		this._currentVolume = 1 - Mathf.InverseLerp(this.innerRadius, this.outerRadius, dist);
		if (this.currentAudio != null) {
			this.currentAudio.Pan = this._currentPan;
			this.currentAudio.Volume = this._currentVolume;
		}
	}

	void Update() {
		this.ApplyAudioProperties();
		// Stops once a counted run is used up. The value -1 keeps bursting indefinitely.
		if (this.numBursts <= 0 && this.numBursts != -1) {
			return;
		}
		if (this.frequency <= 0) {
			return;
		}
		this.timeUntilBurst -= Time.deltaTime;
		if (this.timeUntilBurst < 0) {
			this.GenerateSound();
			this.timeUntilBurst = this.frequency + Random.value * this.frequencyRandomness;
			if (this.numBursts != -1) {
				this.numBursts--;
				if (this.numBursts == 0) {
					this.enabled = false;
				}
			}
		}
	}

}
