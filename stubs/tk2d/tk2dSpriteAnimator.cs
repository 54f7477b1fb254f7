// Stand-in for 2D Toolkit's tk2dSpriteAnimator (2D Toolkit not available): plays a named clip by advancing its time.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public string currentClip;
	public float clipTime;
	bool playing;

	public bool Playing
	{
		get { return playing; }
	}

	public void Play(string clipName)
	{
		currentClip = clipName;
		clipTime = 0f;
		playing = true;
	}

	public void Stop()
	{
		playing = false;
	}

	public virtual void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}

	public void UpdateAnimation(float deltaTime)
	{
		if (playing) clipTime += deltaTime;
	}
}
