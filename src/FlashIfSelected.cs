/*
 * Pulses the alpha of a set of renderables while enabled and restores full alpha when disabled.
 * Awake disables it, so Start only runs on first enable; it collects renderables from the assigned
 * objects, or from its own object if none are assigned.
 */
using UnityEngine;
using System.Collections.Generic;
using tk2dRuntime;

public class FlashIfSelected : InputSelectionAnimation
{
	public GameObject[] renderableObjects;
	private List<IRenderable> renderables = new List<IRenderable>();
	
	float enableTime;
	
	void Awake()
	{
		enabled = false; //start disabled
	}

	void Start()
	{
		if(renderableObjects.Length == 0)
			renderableObjects = new GameObject[]{gameObject};

		foreach(GameObject go in renderableObjects)
			renderables.AddRange(go.GetRenderables(true));
	}

	void OnEnable()
	{
		enableTime = Time.realtimeSinceStartup;
	}

	void OnDisable()
	{
		//turn to full alpha
		SetAlpha(1);
	}

	void Update()
	{
		// Alpha swings between 0.4 and 1.0. Real time keeps it pulsing even when the time scale is
		// 0.
		SetAlpha(0.7f + Mathf.Sin(Time.realtimeSinceStartup*10)*0.3f);
	}
	
	public void SetAlpha(float val)
	{
		foreach(var renderable in renderables)
			renderable.Alpha = val;
	}
}
