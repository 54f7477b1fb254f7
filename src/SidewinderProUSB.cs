/*
 * InControl profile for one gamepad model on Mac only, matched by its Unity joystick names. It
 * maps buttons to the actions, bumpers and Pause, and two axes to the left stick; it defines no
 * right stick or d-pad.
 */
using UnityEngine;
using InControl;

[AutoDiscover]
public class SidewinderProUSB : UnityInputDeviceProfile
{
	public SidewinderProUSB()
	{
		Name = "Microsoft SideWinder Game Pad Pro USB version 1.0";
		Meta = "Microsoft SideWinder Game Pad Pro USB version 1.0";
		
		SupportedPlatforms = new[]
		{
			"Mac"
		};

		JoystickNames = new[]
		{
			"Microsoft SideWinder Game Pad Pro USB version 1.0",
			"SideWinder Game Pad Pro USB version 1.0"
		};

		// Left-stick input under 0.2 reads as zero and input above 0.95 reads as full.
		LowerDeadZone = 0.2f;
		UpperDeadZone = 0.95f;


		ButtonMappings = new[]
		{
			new InputControlMapping
			{
				// Unity button index 2 is left unmapped, so Button3 and Button4 become X and Y.
				Handle = "A",
				Target = InputControlType.Action1,
				Source = Button0
			},
			new InputControlMapping
			{
				Handle = "B",
				Target = InputControlType.Action2,
				Source = Button1
			},
			new InputControlMapping
			{
				Handle = "X",
				Target = InputControlType.Action3,
				Source = Button3
			},
			new InputControlMapping
			{
				Handle = "Y",
				Target = InputControlType.Action4,
				Source = Button4
			},
			new InputControlMapping
			{
				Handle = "Left Bumper",
				Target = InputControlType.LeftBumper,
				Source = Button6
			},
			new InputControlMapping
			{
				Handle = "Right Bumper",
				Target = InputControlType.RightBumper,
				Source = Button7
			},
			new InputControlMapping
			{
				Handle = "Pause",
				Target = InputControlType.Pause,
				Source = Button8
			},
		};

		AnalogMappings = new[]
		{
			new InputControlMapping
			{
				Handle = "Left Stick X",
				Target = InputControlType.LeftStickX,
				Source = Analog0
			},
			new InputControlMapping
			{
				Handle = "Left Stick Y",
				Target = InputControlType.LeftStickY,
				Source = Analog1,
				Invert = true
			},
		};
	}
}
