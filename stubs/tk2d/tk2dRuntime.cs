// Stand-in for 2D Toolkit's tk2dRuntime namespace (2D Toolkit not available): what a sprite or text mesh shares.
using UnityEngine;

namespace tk2dRuntime
{
	public interface IRenderable
	{
		float Alpha { get; set; }
	}

	// The colour, alpha and scale that a sprite and a text mesh both hold.
	public class Renderable : MonoBehaviour, IRenderable
	{
		[SerializeField] Color _color = Color.white;
		[SerializeField] Vector3 _scale = Vector3.one;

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
	}
}
