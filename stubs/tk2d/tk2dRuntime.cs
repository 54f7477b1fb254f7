// Stand-in for 2D Toolkit's tk2dRuntime namespace (2D Toolkit not available): what a sprite or text mesh shares.
using UnityEngine;

namespace tk2dRuntime
{
	public interface IRenderable
	{
		Color color { get; set; }
		float Alpha { get; set; }
		Vector3 scale { get; set; }
	}
}
