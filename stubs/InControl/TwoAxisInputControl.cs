// Stand-in for InControl's TwoAxisInputControl (input library, not available): a stick or direction pad as a vector and four one-sided controls.
using UnityEngine;

namespace InControl
{
	public class TwoAxisInputControl
	{
		public readonly OneAxisInputControl Left = new OneAxisInputControl();
		public readonly OneAxisInputControl Right = new OneAxisInputControl();
		public readonly OneAxisInputControl Up = new OneAxisInputControl();
		public readonly OneAxisInputControl Down = new OneAxisInputControl();

		public float X { get; private set; }
		public float Y { get; private set; }

		public Vector2 Vector
		{
			get { return new Vector2(X, Y); }
		}

		// Y is up positive; Left, Right, Up and Down hold how far the vector points that way (0..1).
		internal void UpdateWithAxes(float x, float y)
		{
			X = x;
			Y = y;
			Left.UpdateWithValue(Mathf.Max(0f, -x));
			Right.UpdateWithValue(Mathf.Max(0f, x));
			Up.UpdateWithValue(Mathf.Max(0f, y));
			Down.UpdateWithValue(Mathf.Max(0f, -y));
		}
	}
}
