/*
 * A trigger rectangle that, while active, toggles its named targets when the player enters.
 * ToggleSequence toggles each target, flips the switch's own IsActive, emits a footstep wave
 * unless invisible and plays its sound. An optional MultiSwitch, updated every frame, can start
 * the same sequence.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class Switch : ScriptTrigger, ISwitchable, ISoundArea {

	public List<string> targetNames;
	public AudioClip triggerSound;

	public bool invisible;

	public MultiSwitch multiSwitch;

	public string soundName = "switch_metal";
	public int numTriggerSoundBursts = 10;
	public float triggerSoundInterval = 0.3f;
	public int numTriggerWaves = 20;

	public System.Action<Switch> OnChanged;

	private bool _isActive = true;
	public bool IsActive {
		get {
			return this._isActive;
		}
		set {
			// OnChanged fires on every assignment, even when the value does not change.
			this._isActive = value;
			if (this.OnChanged != null) {
				this.OnChanged(this);
			}
		}
	}

	public uint AreaType {
		get {
			return (uint) (this.invisible ? SoundAreaType.Invisible : SoundAreaType.NormalButtons);
		}
	}

	void OnDrawGizmosSelected () {
		Gizmos.color = Color.yellow;
		Gizmos.DrawWireCube(rect.center, rect.size);
	}

	[ContextMenu("Toggle Active")]
	void _ToggleIsActive() {
		this.IsActive = !this.IsActive;
	}

	[ContextMenu("Enter Trigger")]
	void _EnterTriggerDebug() {
		EnterTrigger();
	}

	protected override void EnterTrigger() {
		// Returning before base leaves playerInside false, so the check repeats every frame.
		// Reactivating the switch while the player stands in it fires at once.
		if (!this.IsActive) {
			return;
		}
		Toggle();
		base.EnterTrigger();
	}
	
	public void Toggle() {
		if (!this.IsActive) {
			return;
		}
		// The sequence has no yield before its end, so all of it runs immediately inside
		// StartCoroutine.
		StartCoroutine(ToggleSequence());
	}

	/// <summary>
	/// Flips every one of the four known components present. It falls back to the first ISwitchable
	/// only when none of them was found, and then to the 2D collider's enabled flag.
	/// </summary>
	public static void ToggleObject(GameObject target) {

		var anyToggled = false;

		var objMover = target.GetComponent<ObjectMover>();
		if (objMover != null) {
			objMover.IsActive = !objMover.IsActive;
			anyToggled = true;
		}
		
		var trap = target.GetComponent<Trap>();
		if (trap != null) {
			trap.IsActive = !trap.IsActive;
			anyToggled = true;
		}
		
		var enemy = target.GetComponent<Enemy>();
		if (enemy != null) {
			enemy.IsActive = !enemy.IsActive;
			anyToggled = true;
		}

		var gen = target.GetComponent<SoundGenerator>();
		if (gen != null) {
			gen.IsActive = !gen.IsActive;
			anyToggled = true;
		}
		
        var switchable = target.GetComponent(typeof(ISwitchable)) as ISwitchable;
        if (!anyToggled && switchable != null) {
            switchable.IsActive = !switchable.IsActive;
            anyToggled = true;
        }
        
		if (!anyToggled && target.collider2D) {
			target.collider2D.enabled = !target.collider2D.enabled;
		}
	
	}
	
    IEnumerator ToggleSequence() {
		// Toggle objects
		foreach(string str in targetNames) {
			GameObject target = level.GetNamedObject(str);
			if (target == null) {
				continue;
			}

            ToggleObject(target);
		}
		
		// Toggle Switch
		IsActive = !IsActive;

		// Start trigger sound
		if (!invisible) {
			level.MakeSound(level.gameController.player.transform.position, 10, 0.5f, level.renderOptions.normalLineColor, 4, SoundType.FOOTSTEP);
		}
		SoundKit.instance.playSound(SoundDatabase.instance.GetClipByName(this.soundName));
		
		yield break;
	}

	/// <summary>
	/// Plays triggerSound and emits numTriggerSoundBursts waves spaced by triggerSoundInterval.
	/// With the defaults, 10 bursts 0.3 s apart last about 3 s.
	/// </summary>
	IEnumerator DefaultSoundHandler(Vector3 defaultSoundPos) {
		SoundKit.instance.playSound(triggerSound);
		
		for (int i = 0; i < numTriggerSoundBursts; i ++) {
            level.MakeSound(defaultSoundPos, this.numTriggerWaves, 1f, level.renderOptions.normalLineColor, 4, SoundType.FOOTSTEP);
			
			yield return new WaitForSeconds(triggerSoundInterval);
		}
	}

	protected override void UpdateLogic() {
		if (multiSwitch != null) {
			multiSwitch.Update();
		}
	}

	public void InitMultiSwitch(string[] triggers, bool targetValue) {
		multiSwitch = new MultiSwitch(level, targetValue, ToggleMultiSwitch, triggers);
	}

	/// <summary>
	/// Starts the sequence directly, without the IsActive check in Toggle.
	/// </summary>
	void ToggleMultiSwitch() {
		StartCoroutine(ToggleSequence());
	}
}
