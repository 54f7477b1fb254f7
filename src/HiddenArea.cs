using UnityEngine;

/// <summary>
/// A dark patch that hides the waves beneath it; LevelBuilder scales its sprite to the bounds.
/// </summary>
public class HiddenArea : MonoBehaviour {

	public tk2dSprite sprite;
}
