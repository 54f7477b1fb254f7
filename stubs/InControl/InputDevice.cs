// Stand-in for InControl's InputDevice (input library, not available): a keyboard or joystick whose controls a profile's mappings fill once a frame.
using System;
using UnityEngine;

namespace InControl
{
	public class InputDevice
	{
		public readonly string Name;
		public readonly TwoAxisInputControl LeftStick = new TwoAxisInputControl();
		public readonly TwoAxisInputControl RightStick = new TwoAxisInputControl();
		internal readonly TwoAxisInputControl DPad = new TwoAxisInputControl();
		// The left stick or the direction pad, whichever is pushed further.
		public readonly TwoAxisInputControl Direction = new TwoAxisInputControl();

		internal readonly UnityInputDeviceProfile Profile;
		// 1-based number of the joystick in Input.GetJoystickNames(); 0 for the keyboard.
		internal readonly int JoystickId;
		internal readonly string JoystickName;
		private readonly InputControl[] controls;

		internal InputDevice(UnityInputDeviceProfile profile, int joystickId, string joystickName)
		{
			Profile = profile;
			Name = profile.Name;
			JoystickId = joystickId;
			JoystickName = joystickName;
			controls = new InputControl[Enum.GetValues(typeof(InputControlType)).Length];
			for (int i = 0; i < controls.Length; i++)
			{
				controls[i] = new InputControl();
			}
		}

		internal InputControl GetControl(InputControlType type)
		{
			return controls[(int)type];
		}

		public InputControl Action1 { get { return GetControl(InputControlType.Action1); } }
		public InputControl Action3 { get { return GetControl(InputControlType.Action3); } }
		public InputControl Action4 { get { return GetControl(InputControlType.Action4); } }
		public InputControl LeftBumper { get { return GetControl(InputControlType.LeftBumper); } }
		public InputControl RightBumper { get { return GetControl(InputControlType.RightBumper); } }
		public InputControl DPadLeft { get { return GetControl(InputControlType.DPadLeft); } }
		public InputControl DPadRight { get { return GetControl(InputControlType.DPadRight); } }
		public InputControl DPadUp { get { return GetControl(InputControlType.DPadUp); } }
		public InputControl DPadDown { get { return GetControl(InputControlType.DPadDown); } }

		// Reads every mapping of the profile; true when any control changed since the last frame.
		internal bool Update()
		{
			float[] values = new float[controls.Length];
			foreach (InputControlMapping mapping in Profile.ButtonMappings)
			{
				Combine(values, mapping.Target, mapping.MapValue(mapping.Source.GetValue(this)));
			}
			foreach (InputControlMapping mapping in Profile.AnalogMappings)
			{
				Combine(values, mapping.Target, mapping.MapValue(Profile.ApplyDeadZone(mapping.Source.GetValue(this))));
			}
			bool changed = false;
			for (int i = 0; i < controls.Length; i++)
			{
				controls[i].UpdateWithValue(values[i]);
				changed = changed || controls[i].HasChanged;
			}
			LeftStick.UpdateWithAxes(values[(int)InputControlType.LeftStickX], values[(int)InputControlType.LeftStickY]);
			RightStick.UpdateWithAxes(values[(int)InputControlType.RightStickX], values[(int)InputControlType.RightStickY]);
			DPad.UpdateWithAxes(DPadRight.Value - DPadLeft.Value, DPadUp.Value - DPadDown.Value);
			TwoAxisInputControl direction = DPad.Vector.sqrMagnitude > LeftStick.Vector.sqrMagnitude ? DPad : LeftStick;
			Direction.UpdateWithAxes(direction.X, direction.Y);
			return changed;
		}

		// Several mappings onto one control (WASD and the arrows): the one pushed furthest wins.
		private static void Combine(float[] values, InputControlType target, float value)
		{
			if (Mathf.Abs(value) > Mathf.Abs(values[(int)target]))
			{
				values[(int)target] = value;
			}
		}
	}
}
