/*
 * Singleton that owns the current and previous UISelection and drives them from InControl input.
 * Awake picks a control type from the platform and the attached devices, and device events change
 * it later. Any type except Touch turns navigation on, which highlights the current selection.
 * Each frame, four InputKeyRepeaters read the D-pad and left stick. A press calls the matching
 * direction or Action on the current selection and adds a 0.1 s cooldown, during which input is
 * ignored. Select keeps the previous item, which UISelection.Navigate uses to return.
 */
using UnityEngine;

public class UISelectionManager : MonoBehaviour
{
	public enum ControlType
	{
		Touch,
		Keyboard,
		Gamepad
	}
	
	private static UISelectionManager instance = null;
	public static UISelectionManager Instance
	{
		get
		{
			// When no manager exists, one is created. Its Awake runs inside AddComponent while
			// instance is still null, so it registers itself.
			if ( instance == null )
			{
				instance = new GameObject("UISelectionManager").AddComponent<UISelectionManager>();
			}
			return instance;
		}
	}
	
	[SerializeField]
	private UISelection currentSelection;
	public UISelection CurrentSelection
	{
		get { return this.currentSelection; }
	}
	
	[SerializeField]
	private UISelection lastSelection;
	public UISelection LastSelection
	{
		get { return this.lastSelection; }
	}
	
	[SerializeField]
	private ControlType _currentControlType;
	/// <summary>
	/// Each navigation action adds this many seconds of cooldown.
	/// </summary>
	private float cooldownPerNavAction = 0.1f;
	private InputKeyRepeater leftRepeater = new InputKeyRepeater();
	private InputKeyRepeater rightRepeater = new InputKeyRepeater();
	private InputKeyRepeater downRepeater = new InputKeyRepeater();
	private InputKeyRepeater upRepeater = new InputKeyRepeater();
	
	public ControlType CurrentControlType
	{
		get { return this._currentControlType; }
		set
		{
			// Acts only on an actual change, so repeated events with the same type neither log nor
			// toggle navigation.
			if ( this._currentControlType != value )
			{
				this._currentControlType = value;
				
				Log("CurrentControlType: " + this._currentControlType);
				
				this.NavigationActive = (this._currentControlType != ControlType.Touch);
			}
		}
	}
	
	[SerializeField]
	private bool _navigationActive = false;
	
	public bool NavigationActive
	{
		get { return this._navigationActive; }
		set
		{
			if ( this._navigationActive != value )
			{
				this._navigationActive = value;
				
				Log("NavigationActive: " + value);
				
				if ( this._navigationActive == true && currentSelection != null )
				{
					this.currentSelection.IsSelected = true;
					// Turning navigation on also blocks navigation input for one cooldown step.
					this.navigationCooldown += cooldownPerNavAction;
				}
				else if ( this._navigationActive == false && this.currentSelection != null )
				{
					this.currentSelection.IsSelected = false;
				}
			}
		}
	}
	
	public static bool IsUsingGamepad
	{
		get
		{
			return UISelectionManager.Instance.CurrentControlType == ControlType.Gamepad;
		}
	}
	
	public static bool IsUsingKeyboard
	{
		get
		{
			return UISelectionManager.Instance.CurrentControlType == ControlType.Keyboard;
		}
	}
	
	public bool usingMouse = false;

	void Awake()
	{
		// A second instance removes only its own component and leaves the first in place.
		if ( UISelectionManager.instance != null )
		{
			Debug.LogWarning("Destroying duplicate UISelectionManager");
			Destroy(this);
			return;
		}
		
		Log("Startup ActiveDevice: " + InControl.InputManager.ActiveDevice);
		Log("Devices available: " + InControl.InputManager.Devices.Count);
		for (int i = 0; i < InControl.InputManager.Devices.Count; i++) {
			Log("Device " + i + ": " + InControl.InputManager.Devices[i].Name);
		}
		
		// On mobile the type is Touch unless InControl reports any device, in which case it
		// becomes Gamepad.
		if( PlatformDetector.IsMobile())
		{
			CurrentControlType = ControlType.Touch;
		
			if(InControl.InputManager.Devices.Count > 0 )
			{
				Debug.Log("Device detected, defaulting to gamepad controls.");
				CurrentControlType = ControlType.Gamepad;
			}
		}
		else
		{
		 	// On desktop any non-keyboard device wins. Keyboard plus a controller gives Gamepad,
		 	// keyboard alone gives Keyboard, and nothing at all gives Touch.
		 	bool foundKeyboard = false;
			bool foundOther = false;
			
			foreach( var device in InControl.InputManager.Devices )
			{
				Debug.Log("teh " + device.Name);
				if( device.Name.ToLower() == "keyboard")
				{
					foundKeyboard = true;
				}
				else
				{
					foundOther = true;
				}
			}
			
			if( foundOther )
			{
				Debug.Log("Non-keyboard detected. Defaulting to gamepad controls.");
				CurrentControlType = ControlType.Gamepad;
			}	
			else if( foundKeyboard )
			{
				Debug.Log("Keyboard detected. Defaulting to keyboard controls.");
				CurrentControlType = ControlType.Keyboard;
			}
			else
			{
				Debug.Log("Could not detect anything. Defaulting to touch controls.");
				CurrentControlType = ControlType.Touch;
			}
		}
	
	
		// instance is set only after the control type is chosen, so the setters above run before
		// the singleton is registered.
		UISelectionManager.instance = this;
		
		// Survives scene loads; OnLevelWasLoaded re-enables the component after each load.
		DontDestroyOnLoad(this.gameObject);
		
		InControl.InputManager.OnActiveDeviceChanged += HandleOnActiveDeviceChanged;
		InControl.InputManager.OnDeviceAttached += HandleOnDeviceAttached;
		InControl.InputManager.OnDeviceDetached += HandleOnDeviceDetached;
	}
	
	private static bool enableLogging = false;
	
	public static void Log(string str)
	{
		if(UISelectionManager.enableLogging){
			Debug.Log("UISelectionManager - " + str);
		}
	}
	
	void OnEnable()
	{
		// Resetting the timestamp keeps time spent disabled from being taken off the cooldown.
		this.lastTimestamp = Time.realtimeSinceStartup;
	}
	
	void OnLevelWasLoaded()
	{
		Log("Re-enable UISelectionManager");
		this.enabled = true;
	}
	
	void HandleOnActiveDeviceChanged (InControl.InputDevice obj)
	{
		string name = obj.Name;
		Log ("ActiveDeviceChanged " + name);
		
		// Only the exact name "Keyboard" maps to Keyboard, and "UnityInputDevice" maps to Touch.
		// Every other device means Gamepad.
		if( name == "Keyboard" )
		{
			CurrentControlType = ControlType.Keyboard;
		}
		else if( name == "UnityInputDevice")
		{
			CurrentControlType = ControlType.Touch; 
		}
		else
		{
			CurrentControlType = ControlType.Gamepad;
		}
	}

	void HandleOnDeviceAttached (InControl.InputDevice obj)
	{
		Log ("Device Attached: " + obj.Name);
	
		if( PlatformDetector.IsMobile() )
		{
			CurrentControlType = ControlType.Gamepad;
		}
		else
		{
			CurrentControlType = ControlType.Gamepad;		
		}
		
	}

	void HandleOnDeviceDetached (InControl.InputDevice obj)
	{
		Log("Device Detached: " + obj.Name);
		
		// On mobile the type reverts to Touch only when no devices remain. On desktop it reverts
		// to Keyboard only when exactly one remains.
		if( PlatformDetector.IsMobile() )
		{
			if(InControl.InputManager.Devices.Count == 0)
			{
				CurrentControlType = ControlType.Touch;
			}
		}
		else
		{
			if( InControl.InputManager.Devices.Count == 1 )
			{
				CurrentControlType = ControlType.Keyboard;
			}
		}
	}

	void Update()
	{
		if ( Input.GetMouseButton(0) )
		{
			// empty to allow mouse to report on rollovers
		}
		
		// The repeaters are updated every frame, even during cooldown or with navigation off, so
		// their state stays current.
		leftRepeater.Update(InControl.InputManager.ActiveDevice.DPadLeft, InControl.InputManager.ActiveDevice.LeftStick.Left, InControl.InputManager.ActiveDevice.LeftStick.Y);
		rightRepeater.Update(InControl.InputManager.ActiveDevice.DPadRight, InControl.InputManager.ActiveDevice.LeftStick.Right, InControl.InputManager.ActiveDevice.LeftStick.Y);
		upRepeater.Update(InControl.InputManager.ActiveDevice.DPadUp, InControl.InputManager.ActiveDevice.LeftStick.Up, InControl.InputManager.ActiveDevice.LeftStick.X);
		downRepeater.Update(InControl.InputManager.ActiveDevice.DPadDown, InControl.InputManager.ActiveDevice.LeftStick.Down, InControl.InputManager.ActiveDevice.LeftStick.X);
		
		if( this.navigationCooldown > 0 )
		{
			// Cooldown uses real time so it still counts down when Time.timeScale is zero;
			// each frame takes off the time since the last one. Example: two actions give 0.2 s.
			this.navigationCooldown = Mathf.Max( this.navigationCooldown - (Time.realtimeSinceStartup - this.lastTimestamp), 0);
			this.lastTimestamp = Time.realtimeSinceStartup;
			return;
		}
		
		// The timestamp is refreshed even without a cooldown, so the next cooldown is measured
		// from this frame.
		this.lastTimestamp = Time.realtimeSinceStartup;
		
		if(!_navigationActive)
		{
			return;
		}
		
		// With nothing selected, a direction press restores lastSelection, but only if the last
		// Select came from the mouse. Example: hovering out of item X calls Select(null, true),
		// leaving X as lastSelection, and an arrow press reselects X.
		if( currentSelection == null )
		{
			if( this.usingMouse)
			{
				if( leftRepeater.WasPressed ||
					rightRepeater.WasPressed ||
					upRepeater.WasPressed ||
					downRepeater.WasPressed)
				{
					this.Select(this.lastSelection);
					OnPerformNavAction();
				}
			}
			
			return;
		}
		

		// Presses in one frame are handled in the order left, right, up, down, action. After a
		// move, later calls go to the newly selected item.
		if( leftRepeater.WasPressed)
		{
			Log("NAV LEFT");
			currentSelection.Left();
			OnPerformNavAction();
		}
		
		if( rightRepeater.WasPressed)
		{
			Log("NAV RIGHT");
			currentSelection.Right();
			OnPerformNavAction();
		}
		
		if( upRepeater.WasPressed)
		{
			Log("NAV UP");
			currentSelection.Up();
			OnPerformNavAction();
		}
		
		if( downRepeater.WasPressed)
		{
			Log("NAV DOWN");
			currentSelection.Down();
			OnPerformNavAction();
		}
		
		if( InControl.InputManager.ActiveDevice.Action1.WasPressed)
		{
			Log("NAV ACTION");
			this.currentSelection.Action();
			OnPerformNavAction();
		}
	}
	
	private float navigationCooldown = 0;
	private float lastTimestamp = 0;
	
	void OnPerformNavAction()
	{
		this.navigationCooldown += this.cooldownPerNavAction;
	}
	
	public void Select(UISelection item, bool mouseOver = false)
	{
		if(currentSelection != null)
		{
			// The old item is deselected before the switch so its animation turns off.
			currentSelection.IsSelected = false;
		}
		
		// The previous item is stored even when item is null or the same one. Example: Select(B)
		// while A is current sets lastSelection to A.
		this.lastSelection = currentSelection;
		this.currentSelection = item;
		this.usingMouse = mouseOver;
			
		Log("Selected: " + (currentSelection != null ? currentSelection.name : "null"));
			
		// Under touch the item is remembered but not highlighted until navigation turns on.
		if( currentSelection != null && _navigationActive )
		{
			currentSelection.IsSelected = true;
		}
	}
}
