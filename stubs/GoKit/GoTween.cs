// Stand-in for GoKit's GoTween (tween library, not available): one running tween of a target's properties or fields.
using UnityEngine;

public class GoTween
{
	internal readonly object target;
	private readonly float duration;
	private readonly GoTweenConfig config;
	private float elapsed;
	private bool started;

	internal GoTween(object target, float duration, GoTweenConfig config)
	{
		this.target = target;
		this.duration = duration;
		this.config = config;
	}

	internal GoUpdateType updateType
	{
		get { return config.updateType; }
	}

	public void destroy()
	{
		Go.removeTween(this);
	}

	// Advances the tween; true once it is finished (or its target was destroyed).
	internal bool update(float deltaTime)
	{
		UnityEngine.Object unityTarget = target as UnityEngine.Object;
		if (!ReferenceEquals(unityTarget, null) && unityTarget == null)
		{
			return true;
		}
		elapsed += deltaTime;
		if (elapsed < config.delay)
		{
			return false;
		}
		if (!started)
		{
			// Start values are read when the delay has run out.
			started = true;
			foreach (GoTweenProperty property in config.properties)
			{
				property.prepare(target);
			}
		}
		float t = duration > 0f ? Mathf.Min(1f, (elapsed - config.delay) / duration) : 1f;
		float eased = ease(config.easeType, t);
		foreach (GoTweenProperty property in config.properties)
		{
			property.apply(target, eased);
		}
		if (config.onUpdateAction != null)
		{
			config.onUpdateAction(this);
		}
		if (t < 1f)
		{
			return false;
		}
		if (config.onCompleteAction != null)
		{
			config.onCompleteAction(this);
		}
		return true;
	}

	private static float ease(GoEaseType easeType, float t)
	{
		switch (easeType)
		{
			case GoEaseType.SineIn: return 1f - Mathf.Cos(t * Mathf.PI * 0.5f);
			case GoEaseType.SineOut: return Mathf.Sin(t * Mathf.PI * 0.5f);
			case GoEaseType.CubicIn: return t * t * t;
			case GoEaseType.CubicOut: return (t - 1f) * (t - 1f) * (t - 1f) + 1f;
			case GoEaseType.CubicInOut: return t < 0.5f ? 4f * t * t * t : 1f - Mathf.Pow(2f - 2f * t, 3f) * 0.5f;
			case GoEaseType.ExpoOut: return GoEaseExponential.EaseOut(t, 0f, 1f, 1f);
			default: return t;
		}
	}
}
