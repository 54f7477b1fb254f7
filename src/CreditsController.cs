using UnityEngine;
using System.Collections;

public class CreditsController : MonoBehaviour {
	
	public GameObject creditsScroller;
	public Transform bottomOfCredits;
	public Transform topOfScreen;
	public Transform bottomOfScreen;
	
	public GameObject backButton;
	public string audioCreditsURL;
	
	public bool testWonGame;
	public float pressScrollSpeedScaler = 2f;
	
	private CreditsSceneModel sceneModel;
	
	// Use this for initialization
	void Start () {
		sceneModel = GameModel.instance.sceneModel as CreditsSceneModel;
		// With no credits model passed in, testWonGame decides the won state.
		if (sceneModel == null) {
			sceneModel = new CreditsSceneModel();
			sceneModel.wonGame = testWonGame;
		}
		
		if(sceneModel.wonGame) {
			// Hide the back button
			backButton.SetActive(false);
		} else {
			// Do this to make sure we turn OFF the sprites
			backButton.FadeOutSprites(0f);
			
			// And then we fade them in
			backButton.FadeInSprites(2f);
		}
		
		creditsScroller.transform.position = bottomOfScreen.position;
		StartCoroutine(CreditsSequence());
	}
	
	IEnumerator CreditsSequence(){
        // Runs once per frame until the bottom of the credits passes the top of the screen;
        // holding the left mouse button scales game time.
        while(bottomOfCredits.position.y < topOfScreen.position.y) {
			// set timeScale high when the player presses left mouse button
			// for however many frames that's the mouse is held down.
			// it will be back to 1 when the mouse releases
			if(Input.GetMouseButton(0)) {
				Time.timeScale = pressScrollSpeedScaler;
			} else {
				Time.timeScale = 1f;
			}
			
			yield return 0;
		}
			
		// Reset so the next scene doesn't keep the sped-up timeScale.
		Time.timeScale = 1f;
		if(sceneModel.wonGame) {
			if(GameModel.instance.CurrentWorldType == WorldType.Darkworld) {
				// Only a dark-world win with no light level unlocked opens the light world unlock;
				// otherwise it falls through to a normal exit.
				if(GameModel.instance.UnlockedLightLevel == 0) {
					GameModel.instance.GotoLevelSelect(LevelSelectMode.LightWorldUnlock, 0, 0);
					yield break;
				}
			} else {
				GameModel.instance.GotoLevelSelect(LevelSelectMode.ExitFromLevel, GameModel.instance.UnlockedLightLevel, GameModel.instance.UnlockedLightLevel);
				yield break;
			}
		}
		ExitNormal();
	}
	
	void Update () {
		// Escape still exits after a win, when the back button is hidden.
		if(Input.GetKeyDown(KeyCode.Escape)) {
			OnClickBack();
		}
	}
	
	private void ExitNormal() {
		int exitLevelIndex = GameModel.instance.CurrentWorldType == WorldType.Darkworld ? GameModel.instance.UnlockedLevel : GameModel.instance.UnlockedLightLevel;
		GameModel.instance.GotoLevelSelect(LevelSelectMode.ExitFromLevel, exitLevelIndex, exitLevelIndex);
	}
	
	public void OnClickBack() {
		// The scroll sequence would set the sped-up timeScale again before the next scene loads.
		StopAllCoroutines();
		Time.timeScale = 1f;
		ExitNormal();
	}
	
	public void OnClickAudioCredits() {
		Application.OpenURL(audioCreditsURL);
	}
}
