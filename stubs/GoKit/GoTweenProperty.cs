// Stand-in for GoKit's tween properties (tween library, not available): reads and writes a target's property or field by name through reflection.
using System.Reflection;
using UnityEngine;

internal class GoTweenProperty
{
	private const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;
	private readonly string name;
	private readonly object endValue;
	private readonly int axis; // -1: the whole value; 0, 1, 2: only x, y or z of a Vector3
	private object startValue;
	private PropertyInfo property;
	private FieldInfo field;

	public GoTweenProperty(string name, object endValue, int axis)
	{
		this.name = name;
		this.endValue = endValue;
		this.axis = axis;
	}

	public void prepare(object target)
	{
		property = target.GetType().GetProperty(name, Flags);
		if (property == null)
		{
			field = target.GetType().GetField(name, Flags);
			if (field == null) throw new System.MissingMemberException(target.GetType().Name, name);
		}
		startValue = axis < 0 ? get(target) : component((Vector3)get(target));
	}

	public void apply(object target, float t)
	{
		if (axis < 0)
		{
			set(target, lerp(startValue, endValue, t));
			return;
		}
		// Only one component moves; the others keep the values they have now.
		Vector3 vector = (Vector3)get(target);
		float value = (float)lerp(startValue, endValue, t);
		if (axis == 0) vector.x = value;
		else if (axis == 1) vector.y = value;
		else vector.z = value;
		set(target, vector);
	}

	private float component(Vector3 vector)
	{
		return axis == 0 ? vector.x : axis == 1 ? vector.y : vector.z;
	}

	private object get(object target)
	{
		return property != null ? property.GetValue(target, null) : field.GetValue(target);
	}

	private void set(object target, object value)
	{
		if (property != null) property.SetValue(target, value, null);
		else field.SetValue(target, value);
	}

	// Unclamped, so eases that overshoot carry the value past the end.
	private static object lerp(object from, object to, float t)
	{
		if (from is float)
		{
			return (float)from + ((float)to - (float)from) * t;
		}
		if (from is Color)
		{
			Color a = (Color)from, b = (Color)to;
			return new Color(a.r + (b.r - a.r) * t, a.g + (b.g - a.g) * t, a.b + (b.b - a.b) * t, a.a + (b.a - a.a) * t);
		}
		Vector3 v = (Vector3)from, w = (Vector3)to;
		return new Vector3(v.x + (w.x - v.x) * t, v.y + (w.y - v.y) * t, v.z + (w.z - v.z) * t);
	}
}
