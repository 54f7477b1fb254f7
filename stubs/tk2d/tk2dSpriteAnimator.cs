// Stand-in for 2D Toolkit's tk2dSpriteAnimator (2D Toolkit not available): no clip is played, so an update advances nothing.
using UnityEngine;

public class tk2dSpriteAnimator : MonoBehaviour
{
	public virtual void LateUpdate()
	{
		UpdateAnimation(Time.deltaTime);
	}

	public void UpdateAnimation(float deltaTime)
	{
	}
}
