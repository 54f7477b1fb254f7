// Stand-in for InControl's input sources (input library, not available): where a mapping reads its raw value from the engine stand-in's Input.
using UnityEngine;

namespace InControl
{
	public interface InputControlSource
	{
		// Buttons give 0 or 1, axes -1..1.
		float GetValue(InputDevice device);
	}

	internal class KeyCodeButtonSource : InputControlSource
	{
		private readonly KeyCode[] keyCodes;

		public KeyCodeButtonSource(KeyCode[] keyCodes)
		{
			this.keyCodes = keyCodes;
		}

		public float GetValue(InputDevice device)
		{
			foreach (KeyCode keyCode in keyCodes)
			{
				if (Input.GetKey(keyCode)) return 1f;
			}
			return 0f;
		}
	}

	internal class KeyCodeAxisSource : InputControlSource
	{
		private readonly KeyCode negative;
		private readonly KeyCode positive;

		public KeyCodeAxisSource(KeyCode negative, KeyCode positive)
		{
			this.negative = negative;
			this.positive = positive;
		}

		public float GetValue(InputDevice device)
		{
			return (Input.GetKey(positive) ? 1f : 0f) - (Input.GetKey(negative) ? 1f : 0f);
		}
	}

	// Button N of the device's joystick: key JoystickJButtonN (J = the joystick's 1-based number in
	// Input.GetJoystickNames()), or JoystickButtonN (that button on any joystick).
	internal class UnityButtonSource : InputControlSource
	{
		private readonly int button;

		public UnityButtonSource(int button)
		{
			this.button = button;
		}

		public float GetValue(InputDevice device)
		{
			KeyCode ownKey = (KeyCode)((int)KeyCode.Joystick1Button0 + (device.JoystickId - 1) * 20 + button);
			KeyCode anyKey = (KeyCode)((int)KeyCode.JoystickButton0 + button);
			return Input.GetKey(ownKey) || Input.GetKey(anyKey) ? 1f : 0f;
		}
	}

	// Analog N of the device's joystick: the raw axis named "JoystickJAnalogN" (J = the joystick's
	// 1-based number in Input.GetJoystickNames(), N = 0..19), e.g. "Joystick1Analog0" is the first
	// stick's X on both gamepad profiles; host input line: `axis Joystick1Analog0 -1`.
	internal class UnityAnalogSource : InputControlSource
	{
		private readonly int analog;

		public UnityAnalogSource(int analog)
		{
			this.analog = analog;
		}

		public float GetValue(InputDevice device)
		{
			return Input.GetAxisRaw("Joystick" + device.JoystickId + "Analog" + analog);
		}
	}
}
