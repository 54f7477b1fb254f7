/*
 * InControl profile for one gamepad model on Mac and Windows, matched against the joystick names
 * Unity reports. It maps raw Unity button indices to the standard actions, bumpers and Pause, and
 * raw analog axes to both sticks and the d-pad.
 */
using UnityEngine;
using InControl;

[AutoDiscover]
public class SaitekRumblePadProfile : UnityInputDeviceProfile
{
	public SaitekRumblePadProfile()
	{
		Name = "Saitek PLC Cyborg Force Rumble Pad";
		Meta = "Saitek PLC Cyborg Force Rumble Pad";
		
		SupportedPlatforms = new[]
		{
			"Mac",
			"Windows"
		};

		JoystickNames = new[]
		{
			"Saitek PLC Cyborg Force Rumble Pad",
			"Cyborg Force Rumble Pad"
		};

		// Input under 0.5 reads as zero and input above 0.9 reads as full deflection.
		LowerDeadZone = 0.5f;
		UpperDeadZone = 0.9f;

		ButtonMappings = new[]
		{
			new InputControlMapping
			{
				// Source numbers are Unity joystick button indices, and the face buttons are not
				// in index order: A is Button2 and X is Button0.
				Handle = "A",
				Target = InputControlType.Action1,
				Source = Button2
			},
			new InputControlMapping
			{
				Handle = "B",
				Target = InputControlType.Action2,
				Source = Button3
			},
			new InputControlMapping
			{
				Handle = "X",
				Target = InputControlType.Action3,
				Source = Button0
			},
			new InputControlMapping
			{
				Handle = "Y",
				Target = InputControlType.Action4,
				Source = Button1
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
				Source = Button11
			},
		};

		// The d-pad arrives as two axes, each split by sign into two buttons. The negative half of
		// Analog2 feeds DPadLeft and its positive half feeds DPadRight; Analog3 feeds DPadUp and
		// DPadDown the same way, with Invert set on the negative halves.
		AnalogMappings = new[]
		{
			new InputControlMapping
			{
				// The right stick reads Analog6 and Analog7, and both sticks set Invert on their Y
				// axis.
				Handle = "Left Stick X",
				Target = InputControlType.LeftStickX,
				Source = Analog0
			},
			new InputControlMapping
			{
				Handle = "Left Stick Y",
				Target = InputControlType.LeftStickY,
				Source = Analog1,
				Invert = true,
			},

			new InputControlMapping
			{
				Handle = "Right Stick X",
				Target = InputControlType.RightStickX,
				Source = Analog6
			},
			new InputControlMapping
			{
				Handle = "Right Stick Y",
				Target = InputControlType.RightStickY,
				Source = Analog7,
				Invert = true
			},

			new InputControlMapping
			{
				Handle = "DPad Left",
				Target = InputControlType.DPadLeft,
				Source = Analog2,
				SourceRange = InputControlMapping.Range.Negative,
				TargetRange = InputControlMapping.Range.Negative,
				Invert = true
			},
			new InputControlMapping
			{
				Handle = "DPad Right",
				Target = InputControlType.DPadRight,
				Source = Analog2,
				SourceRange = InputControlMapping.Range.Positive,
				TargetRange = InputControlMapping.Range.Positive,
			},

			new InputControlMapping
			{
				Handle = "DPad Up",
				Target = InputControlType.DPadUp,
				Source = Analog3,
				SourceRange = InputControlMapping.Range.Negative,
				TargetRange = InputControlMapping.Range.Negative,
				Invert = true
			},
			new InputControlMapping
			{
				Handle = "DPad Down",
				Target = InputControlType.DPadDown,
				Source = Analog3,
				SourceRange = InputControlMapping.Range.Positive,
				TargetRange = InputControlMapping.Range.Positive,
			},
		};
	}
}
