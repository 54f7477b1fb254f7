using UnityEngine;

/// <summary>
/// A sprite over the whole screen: FlashColor shows a colour that fades away, FadeIn fades one in
/// and leaves it. The sprite starts fully transparent.
/// </summary>
public class ScreenFlasher : MonoBehaviour
{
	public tk2dSprite sprite;

	public void FlashColor(Color color, float duration)
	{
		Go.killAllTweensWithTarget(this.sprite);
		this.sprite.color = color;
		this.sprite.TweenAlpha(0f, duration, GoEaseType.SineIn);
	}

	public void FadeIn(Color color, float duration)
	{
		Go.killAllTweensWithTarget(this.sprite);
		this.sprite.color = new Color(color.r, color.g, color.b, 0f);
		this.sprite.TweenAlpha(color.a, duration, GoEaseType.SineOut);
	}
}
