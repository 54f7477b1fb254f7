/*
 * Scene data for credits; wonGame hides the back button and chooses where the credits exit to.
 */
using UnityEngine;

public class CreditsSceneModel : SceneModel {

	public bool wonGame;
}
