/*
 * Static extension helpers with no shared state: vector angle, colour inversion and hex
 * conversion, per-axis position setters, Roman numerals, tween shortcuts, sprite fading and
 * hierarchy helpers. Each tween helper builds a GoTweenConfig with a target property, an end value
 * and an ease type (ExpoOut by default), passes it to Go.to and returns the resulting GoTween.
 * Scalar overloads expand to uniform vectors and call their Vector3 counterparts. FadeInSprites
 * and FadeOutSprites both route through FadeSprites, which gathers its targets with
 * GetRenderables.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using System.Globalization;
public static class Extensions
{
    /// <summary>
    /// Returns the direction from this point to toVector in radians, measured counterclockwise from
    /// the positive x axis, in the range -π to π; e.g. (1,1) to (1,3) gives a difference of (0,2),
    /// and Atan2(2,0) = π/2.
    /// </summary>
    public static float AngleTo(this Vector2 thisVec, Vector2 toVector)
    {
        Vector2 diff = toVector - thisVec;
        return Mathf.Atan2(diff.y, diff.x);
    }

    /// <summary>
    /// Exact greys, including black and white, come back unchanged; any other colour has each RGB
    /// channel replaced by 1 minus itself, with alpha kept, so (0.2, 0.5, 0.8) becomes (0.8, 0.5,
    /// 0.2). Color is a struct, so only the returned copy changes.
    /// </summary>
    public static Color InvertIfNotGreyscale(this Color color)
    {
        if(color.r == color.g && color.g == color.b)
        {
            return color;
        }
        color.r = 1-color.r;
        color.g = 1-color.g;
        color.b = 1-color.b;
        return color;
    }

    /// <summary>
    /// Produces six uppercase hex digits, two per channel with leading zeros, and drops alpha; e.g.
    /// (255, 128, 0, any) gives "FF8000", with no leading '#'.
    /// </summary>
    public static string ColorToHexRGB(this Color32 color)
    {
        string rgb = "";
        rgb += color.r.ToString("X2");
        rgb += color.g.ToString("X2");
        rgb += color.b.ToString("X2");
        return rgb;
    }

    /// <summary>
    /// Reads four two-character hex pairs from the start in R, G, B, A order, so the input needs at
    /// least eight hex characters and no '#' prefix; a shorter string makes Substring throw and
    /// non-hex text makes byte.Parse throw. Any characters after the eighth are ignored. Example:
    /// "FF800080" gives bytes (255, 128, 0, 128).
    /// </summary>
    public static Color HexRGBAToColor(this string hex)
    {
        byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);
        byte a = byte.Parse(hex.Substring(6,2), System.Globalization.NumberStyles.HexNumber);

        return new Color32(r, g, b, a);
    }

    /// <summary>
    /// Parses the same way as HexRGBAToColor but reads only six characters, and fixes alpha at 255
    /// so the result is opaque; ColorToHexRGB output can be fed straight back in.
    /// </summary>
    public static Color HexRGBToColor(this string hex)
    {
        byte r = byte.Parse(hex.Substring(0,2), System.Globalization.NumberStyles.HexNumber);
        byte g = byte.Parse(hex.Substring(2,2), System.Globalization.NumberStyles.HexNumber);
        byte b = byte.Parse(hex.Substring(4,2), System.Globalization.NumberStyles.HexNumber);

        return new Color32(r, g, b, 255);
    }
    
    /// <summary>
    /// Transform.position returns a Vector3 copy, so a single axis cannot be assigned in place;
    /// each world setter reads the whole vector, replaces one component and writes it back, leaving
    /// the other two axes as they were.
    /// </summary>
    public static void SetWorldX(this Transform xform, float val)
    {
        Vector3 newPos = xform.position;
        newPos.x = val;
        xform.position = newPos;
    }
    
    public static void SetWorldY(this Transform xform, float val)
    {
        Vector3 newPos = xform.position;
        newPos.y = val;
        xform.position = newPos;
    }
    
    public static void SetWorldZ(this Transform xform, float val)
    {
        Vector3 newPos = xform.position;
        newPos.z = val;
        xform.position = newPos;
    }
    
    public static void SetLocalX(this Transform xform, float val)
    {
        // Uses the same read, modify and write pattern as the world setters, but on localPosition,
        // which is relative to the parent.
        Vector3 newPos = xform.localPosition;
        newPos.x = val;
        xform.localPosition = newPos;
    }
    
    public static void SetLocalY(this Transform xform, float val)
    {
        Vector3 newPos = xform.localPosition;
        newPos.y = val;
        xform.localPosition = newPos;
    }
    
    public static void SetLocalZ(this Transform xform, float val)
    {
        Vector3 newPos = xform.localPosition;
        newPos.z = val;
        xform.localPosition = newPos;
    }
    
    
    /// <summary>
    /// Builds the numeral greedily by recursion: each call emits the largest listed value that fits
    /// and recurses on the remainder. Subtractive pairs are tested before smaller symbols, so 94
    /// matches XC and leaves 4, which matches IV, giving "XCIV". Zero or less returns an empty
    /// string, which also ends the recursion.
    /// </summary>
    public static string ToRoman(this int number)
    {
        if (number < 1)
            return string.Empty;
        if (number >= 90)
            return "XC" + ToRoman(number - 90);
        if (number >= 50)
            return "L" + ToRoman(number - 50);
        if (number >= 40)
            return "XL" + ToRoman(number - 40);
        if (number >= 10)
            return "X" + ToRoman(number - 10);
        if (number >= 9)
            return "IX" + ToRoman(number - 9);
        if (number >= 5)
            return "V" + ToRoman(number - 5);
        if (number >= 4)
            return "IV" + ToRoman(number - 4);
        if (number >= 1)
            return "I" + ToRoman(number - 1);
        throw new ArgumentOutOfRangeException("number too large.");
    }
    
    
	/// <summary>
	/// Tweens the local scale.
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="scaleValue">Scale value.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
    public static GoTween TweenLocalScale(this Transform transform, float scaleValue, float duration, GoEaseType easeType = GoEaseType.ExpoOut)
	{
		// Expands one value to a uniform scale, so 2 becomes (2, 2, 2), and defers to
		// TweenLocalScaleVec.
		return transform.TweenLocalScaleVec(new Vector3(scaleValue, scaleValue, scaleValue), duration, easeType);
    }
	
	
	/// <summary>
	/// Tweens the local scale vec.
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="scaleValue">Scale value.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
	public static GoTween TweenLocalScaleVec(this Transform transform, Vector3 scaleValue, float duration, GoEaseType easeType = GoEaseType.ExpoOut)
	{
		// localScale is named by a string, so the compiler does not check it against the Transform
		// member.
		return Go.to (transform, duration, new GoTweenConfig ()
			.vector3Prop ("localScale", scaleValue)
			.setEaseType (easeType));
	}
    
    
	/// <summary>
	/// Tweens the local position.
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="newLocalPosition">New local position.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
	/// <param name="onComplete">On complete.</param>
	public static GoTween TweenLocalPosition(this Transform transform, Vector3 newLocalPosition, float duration, GoEaseType easeType = GoEaseType.ExpoOut, Action onComplete = null)
	{
		// The wrapper lambda ignores the tween argument and null-checks onComplete, so callers can
		// leave the callback out.
		return Go.to (transform, duration, new GoTweenConfig ()
			.localPosition (newLocalPosition)
			.setEaseType (easeType)
			.onComplete (x => { if (onComplete != null) { onComplete (); }}));
	}
	
    public static GoTween TweenLocalPosition(this Transform transform, Vector3 newLocalPosition, TweenSettings settings, Action onComplete = null)
    {
        // Takes duration, delay and ease type from a TweenSettings object; unlike the
        // float-duration overload, it also applies a start delay.
        return Go.to(transform, settings.duration, new GoTweenConfig()
                .localPosition(newLocalPosition)
                .setDelay(settings.delay)
                .setEaseType(settings.easeType)
                .onComplete(x =>
                {
                    if (onComplete != null) { onComplete(); }
                }));
    }
    
	/// <summary>
	/// Tweens the local x position.
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="newLocalXPosition">New local position.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
	/// <param name="onComplete">On complete.</param>
	public static GoTween TweenLocalXPosition(this Transform transform, float newLocalXPosition, float duration, GoEaseType easeType = GoEaseType.ExpoOut, Action onComplete = null)
	{
		// vector3XProp tweens only the x component of localPosition. The Y and Z variants below
		// follow the same pattern for their own axis.
		return Go.to (transform, duration, new GoTweenConfig ()
			.vector3XProp ("localPosition", newLocalXPosition)
			.setEaseType (easeType)
			.onComplete (x => { if (onComplete != null) { onComplete (); }}));
	}
	
	/// <summary>
	/// Tweens the local y position.
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="newLocalYPosition">New local position.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
	/// <param name="onComplete">On complete.</param>
	public static GoTween TweenLocalYPosition(this Transform transform, float newLocalYPosition, float duration, GoEaseType easeType = GoEaseType.ExpoOut, Action onComplete = null)
	{
		return Go.to (transform, duration, new GoTweenConfig ()
			.vector3YProp ("localPosition", newLocalYPosition)
			.setEaseType (easeType)
			.onComplete (x => { if (onComplete != null) { onComplete (); }}));
	}
	
	/// <summary>
	/// Tweens the local z position.
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="newLocalZPosition">New local position.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
	/// <param name="onComplete">On complete.</param>
	public static GoTween TweenLocalZPosition(this Transform transform, float newLocalZPosition, float duration, GoEaseType easeType = GoEaseType.ExpoOut, Action onComplete = null)
	{
		return Go.to (transform, duration, new GoTweenConfig ()
			.vector3ZProp ("localPosition", newLocalZPosition)
			.setEaseType (easeType)
			.onComplete (x => { if (onComplete != null) { onComplete (); }}));
	}
	
	/// <summary>
	/// Tweens the position.
	/// </summary>
	/// <param name="transform">Transform.</param>
	/// <param name="newPosition">New position.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
	/// <param name="onComplete">On complete.</param>
	public static GoTween TweenPosition(this Transform transform, Vector3 newPosition, float duration, GoEaseType easeType = GoEaseType.ExpoOut, Action onComplete = null)
	{
		// Targets world-space position rather than localPosition, so the end point does not depend
		// on the parent transform.
		return Go.to (transform, duration, new GoTweenConfig ()
			.position (newPosition)
			.setEaseType (easeType)
			.onComplete (x => { if (onComplete != null) { onComplete (); }}));
	}
    
    /// <summary>
    /// World-space counterpart of the TweenSettings overload of TweenLocalPosition, with the same
    /// delay handling.
    /// </summary>
    public static GoTween TweenPosition(this Transform transform, Vector3 newPosition, TweenSettings settings, Action onComplete = null)
    {
        return Go.to(transform, settings.duration, new GoTweenConfig()
                .position(newPosition)
                .setDelay(settings.delay)
                .setEaseType(settings.easeType)
                .onComplete(x =>
                {
                    if (onComplete != null) { onComplete(); }
                }));
    }
	
	public static GoTween TweenX(this Vector3 vec, float newVal, float duration, GoEaseType easeType = GoEaseType.ExpoOut)
	{
		return Go.to(vec, duration, new GoTweenConfig()
		             .floatProp("x", newVal)
		             .setEaseType(easeType));
	}
	
	public static GoTween TweenY(this Vector3 vec, float newVal, float duration, GoEaseType easeType = GoEaseType.ExpoOut)
	{
		return Go.to(vec, duration, new GoTweenConfig()
		             .floatProp("y", newVal)
		             .setEaseType(easeType));
	}
	
	public static GoTween TweenZ(this Vector3 vec, float newVal, float duration, GoEaseType easeType = GoEaseType.ExpoOut)
	{
		return Go.to(vec, duration, new GoTweenConfig()
		             .floatProp("z", newVal)
		             .setEaseType(easeType));
	}
	
	
	/// <summary>
	/// Tweens the alpha.
	/// </summary>
	/// <param name="renderable">Renderable.</param>
	/// <param name="newAlpha">New alpha.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
    public static GoTween TweenAlpha(this tk2dRuntime.IRenderable renderable, float newAlpha, float duration, GoEaseType easeType = GoEaseType.ExpoOut)
	{
		// Tweens the renderable's Alpha property, which FadeSprites also uses; TweenColorAlpha
		// targets a separate ColorAlpha property.
		return Go.to (renderable, duration, new GoTweenConfig ()
			.floatProp ("Alpha", newAlpha)
			.setEaseType (easeType));
    }
	
	/// <summary>
	/// Tweens the color.
	/// </summary>
	/// <param name="renderable">Renderable.</param>
	/// <param name="newColor">New color.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
	public static GoTween TweenColor(this tk2dRuntime.IRenderable renderable, Color newColor, float duration, GoEaseType easeType = GoEaseType.ExpoOut)
	{
		// Interpolates the whole colour toward newColor, alpha included, through the color
		// property.
		return Go.to (renderable, duration, new GoTweenConfig ()
			.colorProp ("color", newColor)
			.setEaseType (easeType));
    }
	
	/// <summary>
	/// Tweens the color alpha.
	/// </summary>
	/// <param name="renderable">Renderable.</param>
	/// <param name="newAlpha">New alpha.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
	public static GoTween TweenColorAlpha(this tk2dRuntime.IRenderable renderable, float newAlpha, float duration, GoEaseType easeType = GoEaseType.ExpoOut)
	{
		return Go.to (renderable, duration, new GoTweenConfig ()
			.floatProp ("ColorAlpha", newAlpha)
			.setEaseType (easeType));
	}

    
	/// <summary>
	/// Tweens the scale.
	/// </summary>
	/// <param name="renderable">Renderable.</param>
	/// <param name="newScale">New scale.</param>
	/// <param name="duration">Duration.</param>
	/// <param name="easeType">Ease type.</param>
    public static GoTween TweenScale(this tk2dRuntime.IRenderable renderable, Vector3 newScale, float duration, GoEaseType easeType = GoEaseType.ExpoOut)
	{
		// Targets the renderable's own scale property rather than a Transform.
		return Go.to (renderable, duration, new GoTweenConfig ()
			.vector3Prop ("scale", newScale)
			.setEaseType (easeType));
	}
	
	public static GoTween TweenScale(this tk2dRuntime.IRenderable renderable, float newScale, float duration, GoEaseType easeType = GoEaseType.ExpoOut)
	{
		// Uniform overload: 0.5 becomes (0.5, 0.5, 0.5).
		return renderable.TweenScale(new Vector3(newScale,newScale,newScale), duration, easeType);
	}
	
	
	
	public static void FadeOutSprites(this GameObject gameObject, float duration = 1f, GoEaseType easeType = GoEaseType.ExpoOut, bool includeInactive = true, bool timeScaled = true)
	{
		// Fades to alpha 0 through FadeSprites, with the same defaults: one second, ExpoOut,
		// inactive children included, scaled time.
		gameObject.FadeSprites(0f,duration,easeType,includeInactive,timeScaled);
	}
	
	public static void FadeInSprites(this GameObject gameObject, float duration = 1f, GoEaseType easeType = GoEaseType.ExpoOut, bool includeInactive = true, bool timeScaled = true)
	{
		// Fades to alpha 1; otherwise identical to FadeOutSprites.
		gameObject.FadeSprites(1f,duration,easeType,includeInactive,timeScaled);
	}
	
	/// <summary>
	/// Gives every collected text mesh and sprite its own fade toward targetValue. A duration of
	/// zero or less skips tweening and sets Alpha at once, and that path still comes after the
	/// kill.
	/// </summary>
	public static void FadeSprites(this GameObject gameObject, float targetValue, float duration = 1f, GoEaseType easeType = GoEaseType.ExpoOut, bool includeInactive = true, bool timeScaled = true)
	{
		List<tk2dRuntime.IRenderable> renderables = gameObject.GetRenderables(includeInactive);
		foreach(tk2dRuntime.IRenderable r in renderables)
		{
			Go.killAllTweensWithTarget(r);//kill tweens to prevent them overriding our target alpha value.
			if(duration > 0f)
			{
				// When timeScaled is true, the tween uses GoUpdateType.Update; when it is false,
				// the tween uses TimeScaleIndependentUpdate.
				Go.to(r,duration, new GoTweenConfig()
				      .floatProp("Alpha",targetValue)
				      .setEaseType(easeType)
				      .setUpdateType(timeScaled ? GoUpdateType.Update : GoUpdateType.TimeScaleIndependentUpdate));
			}
			else
			{
				r.Alpha = targetValue;
			}
		}
	}
	
	
	/// <summary>
	/// Collects tk2dTextMesh components first, then tk2dBaseSprite components, from this object and
	/// all of its descendants. includeInactive goes straight to GetComponentsInChildren, so by
	/// default disabled children are included. If neither type is found, the list is empty and
	/// FadeSprites does nothing.
	/// </summary>
	public static List<tk2dRuntime.IRenderable> GetRenderables(this GameObject gameObject, bool includeInactive = true)
	{
		List<tk2dRuntime.IRenderable> items = new List<tk2dRuntime.IRenderable>();
		items.AddRange(gameObject.GetComponentsInChildren<tk2dTextMesh>(includeInactive));
		items.AddRange(gameObject.GetComponentsInChildren<tk2dBaseSprite>(includeInactive));
		return items;
	}
	
	/// <summary>
	/// Sets the object first, then each child depth first, so every descendant's own active flag
	/// ends up equal to value rather than being hidden only through its parent.
	/// </summary>
	public static void SetActiveRecursive(this GameObject gameObject, bool value)
	{
		gameObject.SetActive(value);
		foreach (Transform xform in gameObject.transform)
		{
			SetActiveRecursive(xform.gameObject,value);
		}
	}
	
	
	/// <summary>
	/// Maps an anchor to its position as a fraction of the sprite bounds, from (0,0) at lower left
	/// to (1,1) at upper right; e.g. MiddleRight gives (1, 0.5, 0). z is always 0, and any unlisted
	/// value falls to the default zero vector, the same result as LowerLeft.
	/// </summary>
	public static Vector3 GetNormalizedAnchor(this tk2dBaseSprite.Anchor _anchor)
	{
		switch (_anchor) {
			case tk2dBaseSprite.Anchor.LowerLeft: return new Vector3(0, 0, 0);
			case tk2dBaseSprite.Anchor.LowerCenter: return new Vector3(0.5f, 0, 0);
			case tk2dBaseSprite.Anchor.LowerRight: return new Vector3(1, 0, 0);
			case tk2dBaseSprite.Anchor.MiddleLeft: return new Vector3(0, 0.5f, 0);
			case tk2dBaseSprite.Anchor.MiddleCenter: return new Vector3(0.5f, 0.5f, 0);
			case tk2dBaseSprite.Anchor.MiddleRight: return new Vector3(1, 0.5f, 0);
			case tk2dBaseSprite.Anchor.UpperLeft: return new Vector3(0, 1, 0);
			case tk2dBaseSprite.Anchor.UpperCenter: return new Vector3(0.5f, 1, 0);
			case tk2dBaseSprite.Anchor.UpperRight: return new Vector3(1, 1, 0);
			default: return new Vector3();
		}
	}
}
