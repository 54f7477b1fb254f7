// Stand-in for 2D Toolkit's UI kit (2D Toolkit not available): UI cameras, items raising down/up/click and sending messages, the UI manager.
using System;
using System.Collections.Generic;
using UnityEngine;

// The items on the layers in raycastLayerMask take input through this camera while input is enabled.
public class tk2dUICamera : MonoBehaviour
{
	public int raycastLayerMask = -1;
	internal bool inputEnabled = true;

	void Awake()
	{
		tk2dUIManager.Ensure();
	}

	internal bool Covers(tk2dUIItem item)
	{
		return (raycastLayerMask & (1 << item.gameObject.layer)) != 0;
	}

	public void DisableEverything()
	{
		inputEnabled = false;
	}

	public void EnableEverything()
	{
		inputEnabled = true;
	}
}

public class tk2dUIItem : MonoBehaviour
{
	public event Action OnDown;
	public event Action OnUp;
	public event Action OnClick;

	public GameObject sendMessageTarget;
	public string SendMessageOnClickMethodName = "";
	public bool isHoverEnabled = true;

	void Awake()
	{
		tk2dUIManager.Ensure();
	}

	// Input reaches the item when it and its collider (if any) are enabled on an active object and a live
	// tk2dUICamera that covers its layer has input enabled (or no such camera exists).
	internal bool InputEnabled
	{
		get
		{
			if (!enabled || !gameObject.activeInHierarchy) return false;
			if (collider != null && !collider.enabled) return false;
			bool covered = false;
			foreach (tk2dUICamera uiCamera in PlayerLoop.Active<tk2dUICamera>())
			{
				if (!uiCamera.Covers(this)) continue;
				if (uiCamera.inputEnabled) return true;
				covered = true;
			}
			return !covered;
		}
	}

	internal void Press()
	{
		if (OnDown != null) OnDown();
	}

	// The pointer went up; a click when it went up over the item.
	internal void Release(bool click)
	{
		if (OnUp != null) OnUp();
		if (!click) return;
		if (OnClick != null) OnClick();
		Send(SendMessageOnClickMethodName);
	}

	// Down, up and click at once, whatever the input state.
	public void SimulateClick()
	{
		Press();
		Release(true);
	}

	// The host's `click NAME`: a tap, when the item takes input.
	public bool Tap()
	{
		if (!InputEnabled) return false;
		SimulateClick();
		return true;
	}

	void Send(string methodName)
	{
		if (sendMessageTarget != null && !string.IsNullOrEmpty(methodName))
			sendMessageTarget.SendMessage(methodName);
	}
}

// The button sounds of the item beside it; the game only turns it on and off (no clips are assigned).
public class tk2dUISoundItem : MonoBehaviour
{
}

// Keeps tk2dUITime current (the game's own copy of it in src/, reached by name since that assembly builds on this one) and turns the mouse button into presses and clicks on the item under the pointer.
public class tk2dUIManager : MonoBehaviour
{
	static tk2dUIManager instance;
	tk2dUIItem pressedItem;

	// Made on first use: a hidden object kept across scene loads.
	internal static void Ensure()
	{
		if (instance != null) return;
		GameObject go = new GameObject("tk2dUIManager");
		DontDestroyOnLoad(go);
		instance = go.AddComponent<tk2dUIManager>();
	}

	public static tk2dUIManager Instance__NoCreate
	{
		get { return instance; }
	}

	void Awake()
	{
		instance = this;
		UITime("Init");
	}

	void Update()
	{
		UITime("Update");
		if (Input.GetMouseButtonDown(0))
		{
			pressedItem = ItemAt(Input.mousePosition);
			if (pressedItem != null) pressedItem.Press();
		}
		if (Input.GetMouseButtonUp(0) && pressedItem != null)
		{
			tk2dUIItem item = pressedItem;
			pressedItem = null;
			item.Release(item == ItemAt(Input.mousePosition));
		}
	}

	// The nearest item taking input whose collider a ray from the screen point hits, cast through the item's
	// UI cameras (or the main camera when no UI camera covers it).
	internal tk2dUIItem ItemAt(Vector3 screenPosition)
	{
		tk2dUIItem best = null;
		float bestDistance = float.MaxValue;
		List<tk2dUICamera> uiCameras = new List<tk2dUICamera>(PlayerLoop.Active<tk2dUICamera>());
		foreach (tk2dUIItem item in new List<tk2dUIItem>(PlayerLoop.Active<tk2dUIItem>()))
		{
			if (item.collider == null || !item.InputEnabled) continue;
			List<Camera> cameras = new List<Camera>();
			foreach (tk2dUICamera uiCamera in uiCameras)
				if (uiCamera.inputEnabled && uiCamera.Covers(item) && uiCamera.GetComponent<Camera>() != null)
					cameras.Add(uiCamera.GetComponent<Camera>());
			if (cameras.Count == 0 && Camera.main != null) cameras.Add(Camera.main);
			foreach (Camera cam in cameras)
			{
				RaycastHit hit;
				if (item.collider.Raycast(cam.ScreenPointToRay(screenPosition), out hit, cam.farClipPlane) && hit.distance < bestDistance)
				{
					best = item;
					bestDistance = hit.distance;
				}
			}
		}
		return best;
	}

	static Type uiTimeType;

	static void UITime(string methodName)
	{
		if (uiTimeType == null)
			foreach (System.Reflection.Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
				if (assembly.GetType("tk2dUITime") != null) uiTimeType = assembly.GetType("tk2dUITime");
		if (uiTimeType != null) uiTimeType.GetMethod(methodName).Invoke(null, null);
	}
}
