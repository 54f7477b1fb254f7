/// <summary>
/// What made a sound wave; sound-wave switches react only to footsteps.
/// </summary>
public enum SoundType
{
	FOOTSTEP,
	BUTTON_PRESS,
	CUSTOM,
	AlwaysPlay,
}
