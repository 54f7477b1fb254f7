using UnityEngine;

/// <summary>
/// Shakes the game camera when a switch turns it on.
/// </summary>
public class ScreenShaker : MonoBehaviour, ISwitchable {

	public LevelBuilder level;
	public float magnitude;
	public float falloff;

	private bool _isActive = true;
	public bool IsActive {
		get {
			return this._isActive;
		}
		set {
			if (value && !this._isActive) {
				this.level.gameController.cameraShaker.Shake(this.magnitude, this.falloff);
			}
			this._isActive = value;
		}
	}
}
