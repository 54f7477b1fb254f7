// Stand-in for InControl's InputManager (input library, not available): the attached devices and the active one, updated once a frame from PlayerLoop.EarlyUpdate.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;

namespace InControl
{
	public static class InputManager
	{
		public static event Action<InputDevice> OnActiveDeviceChanged;
		public static event Action<InputDevice> OnDeviceAttached;
		public static event Action<InputDevice> OnDeviceDetached;

		private static readonly List<InputDevice> devices = new List<InputDevice>();
		private static readonly List<UnityInputDeviceProfile> profiles = new List<UnityInputDeviceProfile>();
		private static InputDevice activeDevice;
		// Hidden DontDestroyOnLoad object: when an engine reset has destroyed it, the next access sets up again.
		private static GameObject setupMarker;

		public static InputDevice ActiveDevice
		{
			get
			{
				Setup();
				return activeDevice;
			}
		}

		public static List<InputDevice> Devices
		{
			get
			{
				Setup();
				return devices;
			}
		}

		// Creates the [AutoDiscover] profiles of the loaded game assemblies, attaches the keyboard-like
		// ones (no JoystickNames) at once and hooks Update into PlayerLoop.EarlyUpdate.
		internal static void Setup()
		{
			if (setupMarker != null)
			{
				return;
			}
			setupMarker = new GameObject("InControl");
			UnityEngine.Object.DontDestroyOnLoad(setupMarker);
			profiles.Clear();
			devices.Clear();
			foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
			{
				if (assembly.IsDynamic || !assembly.GetReferencedAssemblies().Any(name => name.Name == typeof(InputManager).Assembly.GetName().Name))
				{
					continue;
				}
				foreach (Type type in assembly.GetTypes().OrderBy(type => type.FullName))
				{
					if (!type.IsAbstract && type.IsDefined(typeof(AutoDiscover), false) && typeof(UnityInputDeviceProfile).IsAssignableFrom(type))
					{
						profiles.Add((UnityInputDeviceProfile)Activator.CreateInstance(type));
					}
				}
			}
			foreach (UnityInputDeviceProfile profile in profiles.Where(profile => !profile.IsJoystick))
			{
				devices.Add(new InputDevice(profile, 0, null));
			}
			activeDevice = devices.FirstOrDefault();
			UpdateJoysticks();
			PlayerLoop.EarlyUpdate -= Update;
			PlayerLoop.EarlyUpdate += Update;
		}

		internal static void Update()
		{
			Setup();
			UpdateJoysticks();
			foreach (InputDevice device in devices.ToArray())
			{
				if (device.Update() && device != activeDevice)
				{
					SetActiveDevice(device);
				}
			}
		}

		// Attaches a device for every reported joystick name that a profile lists, detaches those
		// whose name is gone.
		private static void UpdateJoysticks()
		{
			string[] names = Input.GetJoystickNames();
			foreach (InputDevice device in devices.ToArray())
			{
				if (device.JoystickId > 0 && (device.JoystickId > names.Length || names[device.JoystickId - 1] != device.JoystickName))
				{
					devices.Remove(device);
					if (device == activeDevice)
					{
						SetActiveDevice(devices.FirstOrDefault());
					}
					if (OnDeviceDetached != null) OnDeviceDetached(device);
				}
			}
			for (int i = 0; i < names.Length; i++)
			{
				UnityInputDeviceProfile profile = profiles.FirstOrDefault(p => p.IsJoystick && p.JoystickNames.Contains(names[i]));
				if (profile != null && !devices.Any(device => device.JoystickId == i + 1))
				{
					InputDevice device = new InputDevice(profile, i + 1, names[i]);
					devices.Add(device);
					if (OnDeviceAttached != null) OnDeviceAttached(device);
				}
			}
		}

		private static void SetActiveDevice(InputDevice device)
		{
			activeDevice = device;
			if (device != null && OnActiveDeviceChanged != null) OnActiveDeviceChanged(device);
		}
	}
}
