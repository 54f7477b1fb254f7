using UnityEngine;
using System.Collections;

/// <summary>
/// The hint text shown during play: SetTutorialText fades it in (or shows it at once) and hides
/// it again after the duration when one is given; an empty text hides it.
/// </summary>
public class TutorialText : MonoBehaviour
{
	public tk2dTextMesh textMesh;
	public float fadeTime = 1f;

	public void SetTutorialText(string text, bool instant = false, float duration = 0f)
	{
		this.StopAllCoroutines();
		Go.killAllTweensWithTarget(this.textMesh);
		this.StartCoroutine(this.TextSequence(text, instant ? 0f : this.fadeTime, duration));
	}

	IEnumerator TextSequence(string text, float fadeTime, float duration)
	{
		if (!string.IsNullOrEmpty(text))
		{
			this.textMesh.Alpha = 0f;
			this.textMesh.text = text;
			this.textMesh.Commit();
			yield return this.StartCoroutine(this.FadeTo(1f, fadeTime));
			if (duration <= 0f)
			{
				yield break;
			}
			yield return new WaitForSeconds(duration);
		}
		yield return this.StartCoroutine(this.FadeTo(0f, fadeTime));
		this.textMesh.text = string.Empty;
		this.textMesh.Commit();
	}

	IEnumerator FadeTo(float alpha, float fadeTime)
	{
		if (fadeTime <= 0f)
		{
			this.textMesh.Alpha = alpha;
			yield break;
		}
		this.textMesh.TweenAlpha(alpha, fadeTime, GoEaseType.SineOut);
		yield return new WaitForSeconds(fadeTime);
	}
}
