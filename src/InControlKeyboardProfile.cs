/*
 * Keyboard input profile for InControl. Space or Return act as Action1, Z as Action4, either Shift
 * as Action3 and Escape as Menu, while WASD and the arrow keys both drive the left stick.
 * AutoDiscover lets InControl find and register the profile by itself.
 */
using UnityEngine;
using InControl;

[AutoDiscover]
public class InControlKeyboardProfile : UnityInputDeviceProfile
{
	public InControlKeyboardProfile()
	{
		Name = "Keyboard";
		Meta = "A keyboard profile for Dark Echo.";

		SupportedPlatforms = new[]
		{
			"Windows",
			"Mac",
			"Linux",
		};
		
		Sensitivity = 1.0f;
		// Keys only ever give 0 or 1, so no dead zone is cut from either end.
		LowerDeadZone = 0.0f;
		UpperDeadZone = 1.0f;

		ButtonMappings = new[]
		{
			new InputControlMapping
			{
				Handle = "Tap",
				Target = InputControlType.Action1,
				Source = KeyCodeButton( KeyCode.Space, KeyCode.Return)
			},
			new InputControlMapping
			{
				Handle = "Throw",
				Target = InputControlType.Action4,
				Source = KeyCodeButton( KeyCode.Z )
			},
			new InputControlMapping
			{
				Handle = "Sneak",
				Target = InputControlType.Action3,
				Source = KeyCodeButton( KeyCode.LeftShift, KeyCode.RightShift )
			},

			new InputControlMapping
			{
				Handle = "Menu",
				Target = InputControlType.Menu,
				Source = KeyCodeButton( KeyCode.Escape )
			}
		};
		
		AnalogMappings = new[]
		{
			new InputControlMapping
			{
				// The first key of each pair is the negative direction, so A and S push left and
				// down. The alternate mappings feed the same two axes from the arrow keys.
				Handle = "Move X",
				Target = InputControlType.LeftStickX,
				Source = KeyCodeAxis( KeyCode.A, KeyCode.D )
			},
			new InputControlMapping
			{
				Handle = "Move Y",
				Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis( KeyCode.S, KeyCode.W )
			},

			new InputControlMapping
			{
				Handle = "Move X Alternate",
				Target = InputControlType.LeftStickX,
				Source = KeyCodeAxis( KeyCode.LeftArrow, KeyCode.RightArrow )
			},
			new InputControlMapping
			{
				Handle = "Move Y Alternate",
				Target = InputControlType.LeftStickY,
				Source = KeyCodeAxis( KeyCode.DownArrow, KeyCode.UpArrow )
			}
		};
	}
}
