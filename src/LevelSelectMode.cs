/// <summary>
/// How the level select scene is entered, which picks its intro sequence.
/// </summary>
public enum LevelSelectMode
{
	Select,
	LevelProgression,
	ExitFromLevel,
	LightWorldUnlock,
}
