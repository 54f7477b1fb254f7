// Stand-in for InControl's InputControl (input library, not available): a device's button or axis of one InputControlType.
namespace InControl
{
	public class InputControl : OneAxisInputControl
	{
		internal InputControl() { }
	}
}
