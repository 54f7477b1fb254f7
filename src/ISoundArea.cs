/// <summary>
/// An area that changes the look of the sound waves crossing it; AreaType holds SoundAreaType bits.
/// </summary>
public interface ISoundArea
{
	uint AreaType { get; }
}
