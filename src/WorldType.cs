/// <summary>
/// The dark world, and the inverted light world that opens once the dark world is beaten.
/// </summary>
public enum WorldType
{
	Darkworld,
	Lightworld,
}
