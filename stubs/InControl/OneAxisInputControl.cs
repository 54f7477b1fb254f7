// Stand-in for InControl's OneAxisInputControl (input library, not available): one value with its state this frame and last frame.
namespace InControl
{
	public class OneAxisInputControl
	{
		public float Value { get; private set; }
		internal float LastValue { get; private set; }

		public bool IsPressed
		{
			get { return Value != 0f; }
		}

		public bool WasPressed
		{
			get { return Value != 0f && LastValue == 0f; }
		}

		public bool WasReleased
		{
			get { return Value == 0f && LastValue != 0f; }
		}

		internal bool HasChanged
		{
			get { return Value != LastValue; }
		}

		internal void UpdateWithValue(float value)
		{
			LastValue = Value;
			Value = value;
		}
	}
}
