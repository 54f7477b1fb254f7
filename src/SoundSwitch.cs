/*
 * Listens for player taps after Init. A tap stronger than 0.7 inside radius schedules Activate
 * after the time sound needs to travel the distance. For example, 10 units at soundSpeed 20 gives
 * 0.5 s. A later strong tap restarts that delay. Activate unsubscribes first, so it fires at most
 * once per Init, and toggles each named target that exists.
 */
using UnityEngine;
using System.Collections.Generic;

public class SoundSwitch : MonoBehaviour {

	public LevelBuilder level;
	public float radius;

	public List<string> targetNames = new List<string>();

	private bool activated = false;
	private float activationDelay = 0;

	public void Init() {
		level.gameController.player.OnTap += HandleOnTap;
	}

	void Update() {
		if (activated) {
			activationDelay -= Time.deltaTime;
			if (activationDelay < 0) {
				Activate();
				activated = false;
			}
		}
	}

	void HandleOnTap (float power) {
		float sqrDistance = Vector2.SqrMagnitude(level.gameController.player.transform.position - transform.position);
		if (sqrDistance < radius * radius) {
			if (power > 0.7f) {
				activated = true;
				activationDelay = Mathf.Sqrt(sqrDistance) / level.renderOptions.soundSpeed;
			}
		}
	}

	public void Activate() {
		level.gameController.player.OnTap -= HandleOnTap;
		foreach(string name in this.targetNames) {
			var target = level.GetNamedObject(name);
			if (target != null) {
				Switch.ToggleObject(target);
			}
		}
	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.white;
		Gizmos.DrawWireSphere(transform.position, radius);
	}

}
