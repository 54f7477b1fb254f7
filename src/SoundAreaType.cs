using System;

/// <summary>
/// Bit flags for the areas that sound waves cross (ISoundArea.AreaType); bit 4 (16) is taken by
/// SoundWaveSwitch.
/// </summary>
[Flags]
public enum SoundAreaType : uint
{
	NormalButtons = 1 << 0,
	Invisible = 1 << 1,
	Traps = 1 << 2,
	Exits = 1 << 3,
	DeepWater = 1 << 5,
}
