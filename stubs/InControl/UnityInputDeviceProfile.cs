// Stand-in for InControl's UnityInputDeviceProfile (input library, not available): a device description with its mappings and the sources they read.
using UnityEngine;

namespace InControl
{
	public class UnityInputDeviceProfile
	{
		public string Name;
		public string Meta;
		public string[] SupportedPlatforms;
		// Names that Input.GetJoystickNames() reports for this gamepad; none for the keyboard.
		public string[] JoystickNames;
		public float Sensitivity = 1f;
		public float LowerDeadZone = 0.2f;
		public float UpperDeadZone = 0.9f;
		public InputControlMapping[] ButtonMappings = new InputControlMapping[0];
		public InputControlMapping[] AnalogMappings = new InputControlMapping[0];

		internal bool IsJoystick
		{
			get { return JoystickNames != null && JoystickNames.Length > 0; }
		}

		// Below the lower dead zone gives 0, above the upper one full travel, linear between; then
		// scaled by Sensitivity. The sign is kept.
		internal float ApplyDeadZone(float value)
		{
			float magnitude = Mathf.Abs(value);
			if (magnitude <= LowerDeadZone)
			{
				return 0f;
			}
			magnitude = Mathf.Clamp01((magnitude - LowerDeadZone) / (UpperDeadZone - LowerDeadZone));
			return Mathf.Clamp(Mathf.Sign(value) * magnitude * Sensitivity, -1f, 1f);
		}

		protected static InputControlSource KeyCodeButton(params KeyCode[] keyCodes)
		{
			return new KeyCodeButtonSource(keyCodes);
		}

		protected static InputControlSource KeyCodeAxis(KeyCode negativeKeyCode, KeyCode positiveKeyCode)
		{
			return new KeyCodeAxisSource(negativeKeyCode, positiveKeyCode);
		}

		// The joystick buttons and axes that the game's profiles map.
		protected static readonly InputControlSource
			Button0 = new UnityButtonSource(0), Button1 = new UnityButtonSource(1), Button2 = new UnityButtonSource(2),
			Button3 = new UnityButtonSource(3), Button4 = new UnityButtonSource(4), Button6 = new UnityButtonSource(6),
			Button7 = new UnityButtonSource(7), Button8 = new UnityButtonSource(8), Button11 = new UnityButtonSource(11);

		protected static readonly InputControlSource
			Analog0 = new UnityAnalogSource(0), Analog1 = new UnityAnalogSource(1), Analog2 = new UnityAnalogSource(2),
			Analog3 = new UnityAnalogSource(3), Analog6 = new UnityAnalogSource(6), Analog7 = new UnityAnalogSource(7);
	}
}
