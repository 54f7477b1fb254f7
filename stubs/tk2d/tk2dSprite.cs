// Stand-in for 2D Toolkit's sprites (2D Toolkit not available): tk2dBaseSprite and tk2dSprite hold colour, scale and sprite name.
using UnityEngine;

public class tk2dBaseSprite : MonoBehaviour, tk2dRuntime.IRenderable
{
	public enum Anchor { LowerLeft, LowerCenter, LowerRight, MiddleLeft, MiddleCenter, MiddleRight, UpperLeft, UpperCenter, UpperRight }

	[SerializeField] Color _color = Color.white;
	[SerializeField] Vector3 _scale = Vector3.one;
	public string spriteName;

	public Color color
	{
		get { return _color; }
		set { _color = value; }
	}

	// The colour's alpha.
	public float Alpha
	{
		get { return _color.a; }
		set { _color.a = value; }
	}

	public Vector3 scale
	{
		get { return _scale; }
		set { _scale = value; }
	}

	public void SetSprite(string name)
	{
		spriteName = name;
	}
}

public class tk2dSprite : tk2dBaseSprite
{
}
