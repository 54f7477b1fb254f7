/*
 * Scene data holding level index, world type, and retry and intro-skip flags.
 */
using UnityEngine;

public class GameSceneModel : SceneModel {
	
	public int levelIndex;
	
	public WorldType worldType;
	public bool isRetry;
	public bool advancedFromPreviousLevel;
    public int retryAttempt;
	
	public bool skipIntro;
}
