// Stand-in for InControl's InputControlMapping (input library, not available): maps one source onto one control of a device.
using UnityEngine;

namespace InControl
{
	public class InputControlMapping
	{
		public class Range
		{
			internal static readonly Range Complete = new Range(-1f, 1f);
			public static readonly Range Positive = new Range(0f, 1f);
			public static readonly Range Negative = new Range(-1f, 0f);

			internal readonly float Minimum;
			internal readonly float Maximum;

			internal Range(float minimum, float maximum)
			{
				Minimum = minimum;
				Maximum = maximum;
			}
		}

		public string Handle;
		public InputControlType Target;
		public InputControlSource Source;
		public Range SourceRange = Range.Complete;
		public Range TargetRange = Range.Complete;
		public bool Invert;

		// A value outside the source range gives 0; inside it is moved linearly onto the target range,
		// e.g. Negative -> Negative with Invert turns -1 into 1 and 0 into 0.
		internal float MapValue(float value)
		{
			if (value < SourceRange.Minimum || value > SourceRange.Maximum)
			{
				return 0f;
			}
			float t = Mathf.InverseLerp(SourceRange.Minimum, SourceRange.Maximum, value);
			float mapped = Mathf.Lerp(TargetRange.Minimum, TargetRange.Maximum, t);
			return Invert ? -mapped : mapped;
		}
	}
}
