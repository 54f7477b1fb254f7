// Stand-in for InControl's InputControlType (input library, not available): the controls a device profile can map to.
namespace InControl
{
	public enum InputControlType
	{
		LeftStickX,
		LeftStickY,
		RightStickX,
		RightStickY,
		DPadUp,
		DPadDown,
		DPadLeft,
		DPadRight,
		Action1,
		Action2,
		Action3,
		Action4,
		LeftBumper,
		RightBumper,
		Menu,
		Pause
	}
}
