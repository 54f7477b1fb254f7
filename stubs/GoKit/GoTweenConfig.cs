// Stand-in for GoKit's GoTweenConfig (tween library, not available): the properties, delay, ease, update type and callbacks of a tween.
using System;
using System.Collections.Generic;
using UnityEngine;

public class GoTweenConfig
{
	internal readonly List<GoTweenProperty> properties = new List<GoTweenProperty>();
	internal float delay;
	internal GoEaseType easeType = GoEaseType.Linear;
	internal GoUpdateType updateType = GoUpdateType.Update;
	internal Action<GoTween> onUpdateAction;
	internal Action<GoTween> onCompleteAction;

	/// <summary>
	/// This stub's floatProp always takes an absolute end value; GoKit's floatProp also accepts an
	/// optional isRelative flag, which this stub lacks.
	/// </summary>
	public GoTweenConfig floatProp(string propertyName, float endValue)
	{
		properties.Add(new GoTweenProperty(propertyName, endValue, -1));
		return this;
	}

	public GoTweenConfig colorProp(string propertyName, Color endValue)
	{
		properties.Add(new GoTweenProperty(propertyName, endValue, -1));
		return this;
	}

	public GoTweenConfig vector3Prop(string propertyName, Vector3 endValue)
	{
		properties.Add(new GoTweenProperty(propertyName, endValue, -1));
		return this;
	}

	public GoTweenConfig vector3XProp(string propertyName, float endValue)
	{
		properties.Add(new GoTweenProperty(propertyName, endValue, 0));
		return this;
	}

	public GoTweenConfig vector3YProp(string propertyName, float endValue)
	{
		properties.Add(new GoTweenProperty(propertyName, endValue, 1));
		return this;
	}

	public GoTweenConfig vector3ZProp(string propertyName, float endValue)
	{
		properties.Add(new GoTweenProperty(propertyName, endValue, 2));
		return this;
	}

	public GoTweenConfig position(Vector3 endValue)
	{
		return vector3Prop("position", endValue);
	}

	public GoTweenConfig localPosition(Vector3 endValue)
	{
		return vector3Prop("localPosition", endValue);
	}

	public GoTweenConfig setDelay(float seconds)
	{
		delay = seconds;
		return this;
	}

	public GoTweenConfig setEaseType(GoEaseType easeType)
	{
		this.easeType = easeType;
		return this;
	}

	public GoTweenConfig setUpdateType(GoUpdateType updateType)
	{
		this.updateType = updateType;
		return this;
	}

	public GoTweenConfig onUpdate(Action<GoTween> onUpdate)
	{
		onUpdateAction = onUpdate;
		return this;
	}

	public GoTweenConfig onComplete(Action<GoTween> onComplete)
	{
		onCompleteAction = onComplete;
		return this;
	}
}
