// Stand-in for 2D Toolkit's sprites (2D Toolkit not available): tk2dBaseSprite and tk2dSprite hold colour, scale and sprite name.
using UnityEngine;

public class tk2dBaseSprite : tk2dRuntime.Renderable
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	public string spriteName;

	public void SetSprite(string name)
	{
		spriteName = name;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
