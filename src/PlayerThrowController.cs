using UnityEngine;

/// <summary>
/// The flight of a thrown rock: it flies from the player until it has gone throwDistance or hits a
/// wall, and makes a sound where it lands. The player counts as throwing while it flies.
/// </summary>
public class PlayerThrowController : MonoBehaviour {

	public float throwSpeed = 60f;
	public float throwDistance = 40f;
	public int numWaves = 40;
	public float waveLifetime = 2f;
	public AudioClip landSound;

	private Vector2 rockPosition;
	private Vector2 rockDirection;
	private float distanceLeft;

	public void Throw(Vector2 direction) {
		this.GetComponent<PlayerController>().isThrowing = true;
		this.rockPosition = this.transform.position;
		this.rockDirection = direction.normalized;
		this.distanceLeft = this.throwDistance;
		RAC7Analytics.OnThrowRock(this.rockPosition, direction);
	}

	public void Reset() {
		this.GetComponent<PlayerController>().isThrowing = false;
	}

	void Update() {
		PlayerController player = this.GetComponent<PlayerController>();
		if (!player.isThrowing) {
			return;
		}
		float distance = Mathf.Min(this.throwSpeed * Time.deltaTime, this.distanceLeft);
		// Only the walls (the Default layer) stop the rock, as they stop the waves.
		RaycastHit2D hit = Physics2D.Raycast(this.rockPosition, this.rockDirection, distance, 1 << Layers.Default_int);
		this.rockPosition = hit.collider != null ? hit.point - this.rockDirection * 0.1f : this.rockPosition + this.rockDirection * distance;
		this.distanceLeft -= distance;

		if (hit.collider != null || this.distanceLeft <= 0f) {
			player.isThrowing = false;
			LevelBuilder level = player.gameController.level;
			level.MakeSound(this.rockPosition, this.numWaves, this.waveLifetime, level.renderOptions.normalLineColor, 4, SoundType.FOOTSTEP);
			SoundKit.instance.playSound(this.landSound);
		}
	}
}
