// Stand-in for 2D Toolkit's sprites (2D Toolkit not available): tk2dBaseSprite and tk2dSprite hold colour and scale (no sprite is drawn, so SetSprite keeps nothing).
using UnityEngine;

public class tk2dBaseSprite : tk2dRuntime.Renderable
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	public void SetSprite(string name)
	{
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
