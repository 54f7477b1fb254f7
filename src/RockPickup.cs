using UnityEngine;

/// <summary>
/// Rocks lying in rect; the player takes all of them when it walks in, and the pickup is gone.
/// </summary>
public class RockPickup : MonoBehaviour {

	public GameController gameController;
	public Rect rect;
	public int rockCount = 1;

	public void Pickup(PlayerController player) {
		player.rockCount += this.rockCount;
		this.gameController.level.rockPickups.Remove(this);
		this.gameController.level.MakeSound(this.rect.center, 10, 0.5f, this.gameController.renderOptions.normalLineColor, 4, SoundType.CUSTOM);
		Destroy(this.gameObject);
	}
}
