/*
 * Polls the player's position against a rectangle every frame and raises enter and exit events on
 * transitions only.
 */
using UnityEngine;

public class ScriptTrigger : MonoBehaviour {

	public Rect rect;
	public string triggerName;
	
	[HideInInspector]
	public LevelBuilder level;
	
	protected bool playerInside;

	public event System.Action<ScriptTrigger> OnEnterTrigger;
	public event System.Action<ScriptTrigger> OnExitTrigger;

	protected virtual void EnterTrigger() {
		if (OnEnterTrigger != null) {
			OnEnterTrigger(this);
		}
		playerInside = true;
	}
	
	protected virtual void ExitTrigger() {
		if (OnExitTrigger != null) {
			OnExitTrigger(this);
		}
		playerInside = false;
	}

	/// <summary>
	/// Rect.Contains takes only x and y here. Each event fires before playerInside changes, so a
	/// handler still sees the old state. UpdateLogic runs every frame whether or not a transition
	/// happened.
	/// </summary>
	void Update() {

		// Check if the player has entered or exited the trigger
		if(rect.Contains(level.gameController.player.transform.position)) {
			if(!playerInside) EnterTrigger();
		}
		else {
			if(playerInside) ExitTrigger();
		}
		UpdateLogic();
	}

	protected virtual void UpdateLogic() {

	}

	void OnDrawGizmosSelected() {
		Gizmos.color = Color.magenta;
		Gizmos.DrawWireCube(rect.center, rect.size);
	}

}
