/// <summary>
/// Anything a switch can turn on and off.
/// </summary>
public interface ISwitchable
{
	bool IsActive { get; set; }
}
