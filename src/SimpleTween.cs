using System;
using UnityEngine;

/// <summary>
/// Tweens its own Value property from fromValue to targetValue and passes each new value to
/// OnUpdate.
/// </summary>
public class SimpleTween
{
    public float Value { get; set; }
    public GoTween Tween;

    public SimpleTween(float duration, Action<float> OnUpdate, GoEaseType easeType = GoEaseType.Linear,
        float delay = 0f, float fromValue = 0f, float targetValue = 1f)
    {
        Value = fromValue;
        GoTweenConfig config = new GoTweenConfig();
        config.floatProp("Value", targetValue);
        config.onUpdate(tween =>
        {
            OnUpdate(Value);//note that we dont send 'tween' here because we are actually the object with the changing value.  the tween doesnt actually know or change the var.
        }
        );
        config.setEaseType(easeType);
        if (delay > 0f)
            config.setDelay(delay);
        // The tween's target is this object, so "Value" must stay a public property with the same
        // name.
        Tween = Go.to(this, duration, config);
    }
}
