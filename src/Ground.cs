using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A patch of ground with its own footstep sounds, full inside innerRect and blending out toward
/// the edge of outerRect.
/// </summary>
public class Ground : MonoBehaviour {

	public LevelBuilder level;
	public Rect outerRect;
	public Rect innerRect;
	public float blendScaler = 1f;

	public List<AudioClip> leftSounds = new List<AudioClip>();
	public List<AudioClip> rightSounds = new List<AudioClip>();

	/// <summary>
	/// 1 inside innerRect, 0 outside outerRect, and between them how far the position has come
	/// from the outer edge toward the inner one, times blendScaler.
	/// </summary>
	public float GetBlend(Vector2 position) {
		if (this.innerRect.Contains(position)) {
			return 1f;
		}
		float x = position.x < this.innerRect.xMin ? Mathf.InverseLerp(this.outerRect.xMin, this.innerRect.xMin, position.x) : Mathf.InverseLerp(this.outerRect.xMax, this.innerRect.xMax, position.x);
		float y = position.y < this.innerRect.yMin ? Mathf.InverseLerp(this.outerRect.yMin, this.innerRect.yMin, position.y) : Mathf.InverseLerp(this.outerRect.yMax, this.innerRect.yMax, position.y);
		return Mathf.Clamp01(Mathf.Min(x, y) * this.blendScaler);
	}
}
