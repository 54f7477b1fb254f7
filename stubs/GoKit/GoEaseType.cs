// Stand-in for GoKit's GoEaseType (tween library, not available): the ease curves the game picks; formulas in GoTween.
public enum GoEaseType
{
	Linear,
	SineIn,
	SineOut,
	CubicIn,
	CubicOut,
	CubicInOut,
	ExpoOut
}
