// Stand-in for GoKit's GoUpdateType (tween library, not available): which frame step advances a tween.
public enum GoUpdateType
{
	Update,
	// Advances on real (unscaled) time, so it runs while Time.timeScale is 0.
	TimeScaleIndependentUpdate
}
