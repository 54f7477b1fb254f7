using UnityEngine;
using System.Collections;

/// <summary>
/// The level's intro text (number and name): fades in, holds and fades out; a key or tap ends
/// the hold early when it is skippable.
/// </summary>
public class IntroText : MonoBehaviour
{
	public tk2dTextMesh textMesh;
	public float fadeInTime = 1f;
	public float holdTime = 2f;
	public float fadeOutTime = 1f;

	public IEnumerator ShowTextSequence(string text, bool isSkippable)
	{
		this.textMesh.Alpha = 0f;
		this.textMesh.text = text;
		this.textMesh.Commit();
		this.textMesh.TweenAlpha(1f, this.fadeInTime, GoEaseType.SineOut);

		float endTime = Time.time + this.fadeInTime + this.holdTime;
		while (Time.time < endTime && !(isSkippable && (Input.anyKeyDown || Input.GetMouseButtonDown(0))))
		{
			yield return null;
		}

		Go.killAllTweensWithTarget(this.textMesh);
		this.textMesh.TweenAlpha(0f, this.fadeOutTime, GoEaseType.SineIn);
		yield return new WaitForSeconds(this.fadeOutTime);
	}
}
