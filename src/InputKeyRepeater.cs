/*
 * Turns a held input into repeated single-frame presses that come faster the longer it is held.
 * Update must be called once per frame, and WasPressed then reports whether that frame produced a
 * press.
 */
using UnityEngine;
using InControl;

public class InputKeyRepeater
{
	private bool isPressed;
	private bool pressFlag;
	private float lastTimestamp;
	private float timeUntilPress;
	private bool firstRun = true;
	
	public enum Direction
	{
		Left, Right, Up, Down
	}

	float initialPressInterval = 0.5f;
	float pressInterval = 0.5f;
	float minimumPressInterval = 0.1f;
	float pressIntervalMultiplier = 0.7f;
	
	public InputKeyRepeater()
	{
		firstRun = true;
	}
	
	public bool WasPressed
	{
		get
		{
			return pressFlag;
		}
	}
	
	public void Update(InputControl control, OneAxisInputControl mainStickControl = null, float otherAxisValue = 0)
	{
		if(firstRun)
		{
			firstRun = false;
			lastTimestamp = Time.realtimeSinceStartup;
		}
		
		bool wasPressed = isPressed;
		float deltaTime = Time.realtimeSinceStartup - lastTimestamp;
		lastTimestamp = Time.realtimeSinceStartup;
		isPressed = false;
		
		if(control != null)
		{
			isPressed = isPressed || control.IsPressed;
		}
		
		if(mainStickControl != null)
		{
			// A stick counts as held past 0.7 only while the other axis stays under 0.7, which
			// rules out strong diagonals.
			isPressed = isPressed || (mainStickControl.Value > 0.7f && otherAxisValue < 0.7f);
		}
		
		//first burst
		pressFlag = false;
		if(!wasPressed && isPressed)
		{
			timeUntilPress = 0;
			pressInterval = initialPressInterval;
		}
		
		if(isPressed)
		{
			timeUntilPress -= deltaTime;
			
			// The first press fires at once. Each firing then multiplies the interval by 0.7, so
			// the later gaps are 0.5, 0.35, 0.245, 0.1715, about 0.12 seconds, and then the 0.1
			// floor.
			if(timeUntilPress <= 0)
			{
				timeUntilPress += pressInterval;
				pressInterval *= pressIntervalMultiplier;
				pressInterval = Mathf.Max(minimumPressInterval, pressInterval);
				
				pressFlag = true;
			}
		}
	}
}
