/*
 * Runs one level from load to exit. Awake picks the scene model, falling back to the database's
 * test world and level when none was handed over. It then clamps the level index and sets the
 * replay, treasure and light-world state. Start runs IntroSequence, which creates the level
 * controller disabled, shows the intro, starts music and prepares the pause UI, and only then
 * loads and enables the level. The public win, lose, treasure, pause, restart and exit entry
 * points each start a coroutine that fades audio and screen before handing control to GameModel.
 * Pause state is shared through IsPaused and Time.timeScale.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using InControl;

/// <summary>
/// Main game controller.
/// </summary>
public class GameController : MonoBehaviour
{
    /// <summary>
    /// {0} receives (levelIndex + 1).ToRoman(). An empty format leaves out the number line in both
    /// the intro and the pause menu.
    /// </summary>
    public string levelIntroFormat = "- {0} -";
    [MultilineAttribute]
    public string treasurePickupString = string.Empty;
    /// <summary>
    /// Seconds between winning and the white fade. It is also the fade-out time for music and sound
    /// generators.
    /// </summary>
    public float winFlashDelay = 3.0f;
    [HideInInspector]
    public LevelDatabase levelDatabase;
    [HideInInspector]
    public BaseLevelController levelController;

    public Camera gameCamera;
    public Camera uiCamera;
    public tk2dSprite fader;

    public LevelBuilder level;
    public PlayerController player;

    public SoundRenderOptions renderOptions;
    public ScreenFlasher screenFlasher;

    public TutorialText tutorialTextMesh;
    public IntroText introText;
    public Shaker cameraShaker;
    public SphereCollider tapTrigger;

    public InversionQuad invertQuad;
    GameSceneModel sceneModel;
    [SerializeField]
	AudioClip levelEndAudioClip;

    [HideInInspector]
    public bool hasWon = false;
    [HideInInspector]
    public bool isReplay;
    [HideInInspector]
    public bool hasCollectedTreasure; // Already got all treasure for this level.
    [HideInInspector]
    public bool advancedFromPreviousLevel;
    public bool testTabletZoom;
    public float phoneZoom = 5.5f;

    public tk2dTextMesh pauseMenuLevelName;
    public tk2dTextMesh pauseMenuLevelNumber;
    public tk2dCameraAnchor[] cameraAnchors;
    public GameObject pauseMenu;
    public GameObject pauseButton;
    public tk2dSprite pauseBackground;
    /// <summary>
    /// Volume the background sound fades to while paused. Resuming fades it back to 1.
    /// </summary>
    public float pauseMenuVolume = 0.2f;
    float pauseTransitionTime = 0.5f;
    bool isPaused;
    /// <summary>
    /// Gathered in PauseInit, including inactive children. They are enabled only after the pause
    /// menu has finished fading in, and disabled as soon as resume starts.
    /// </summary>
    Collider[] pauseColliders;

    void Awake()
    {
        pauseButton.SetActive(false);
        introText.gameObject.SetActive(false);
        pauseMenuLevelNumber.text = string.Empty;
        pauseMenuLevelName.text = string.Empty;
        
        levelDatabase = LevelDatabase.Get;
        sceneModel = GameModel.instance.sceneModel as GameSceneModel;
        if (sceneModel == null)
        {    
            sceneModel = new GameSceneModel()
            {
                worldType = levelDatabase.testWorldType,
                levelIndex = levelDatabase.testLevelIndex,
            };

            GameModel.instance.CurrentWorldType = levelDatabase.testWorldType;
        }

        // Keeps the index inside the level list; with 12 levels, an index of 15 becomes 11 and -2
        // becomes 0.
        sceneModel.levelIndex = Mathf.Clamp(sceneModel.levelIndex, 0, levelDatabase.levels.Count - 1);

        // In the light world the render options are inverted, and replay status is read from the
        // light-level completion record instead of the normal one.
        if (sceneModel.worldType == WorldType.Lightworld)
        {
            ActivateLightworld();
            isReplay = GameModel.instance.HasCompletedLightLevel(sceneModel.levelIndex);
        }
        else
        {
            isReplay = GameModel.instance.HasCompletedLevel(sceneModel.levelIndex);
        }
        
        hasCollectedTreasure = GameModel.instance.HasStarredLevel(sceneModel.levelIndex);

        Application.targetFrameRate = 60; 
        // Runs the IsPaused setter, which resets player input. Because wasPaused starts false, it
        // does not call SoundKit Resume.
        IsPaused = false; // easiest way to initialize game is to go into pause first, so that the initial UI state is correct
		
		
		// A retry starts with a 2 second flash of the death colour. IntroSequence also skips the
		// intro text in that case.
		if (sceneModel.isRetry)
		{
			screenFlasher.FlashColor(renderOptions.deathColor, 2f);
		}

        if (sceneModel.advancedFromPreviousLevel)
        {
            advancedFromPreviousLevel = true;
            sceneModel.advancedFromPreviousLevel = false;
        }

        RAC7Analytics.Start(sceneModel.levelIndex, sceneModel.retryAttempt, isReplay);
    }

    void OnDestroy() 
    {
        Application.targetFrameRate = 60;
    }

    IEnumerator Start()
    {
        yield return StartCoroutine(IntroSequence());
    }

    void Update()
    {
        // Escape pauses when running and exits to level select when already paused. It is ignored
        // while the pause button is inactive, that is before PauseInit and after WinLevel.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
			if (pauseButton.activeInHierarchy)
			{
	            if (!isPaused)
	                OnPressPause();
	            else
	                OnPressExit();
			}
        }            
    }

    IEnumerator IntroSequence()
    {

        // level controller, for misc. gameplay stuff we may not want in the general GameController
        levelController = Instantiate(levelDatabase.levels[sceneModel.levelIndex]) as BaseLevelController;
        levelController.enabled = false; // intentionally disable, players controls are disabled etc.


        // The intro is built from up to two lines, the level number and the localized title. Each
        // line also fills its pause menu label.
        string levelIntroText = string.Empty;
        if (!string.IsNullOrEmpty(levelIntroFormat))
        {
            string levelNumStr = string.Format(levelIntroFormat, (sceneModel.levelIndex + 1).ToRoman());
            levelIntroText += levelNumStr;
            pauseMenuLevelNumber.text = levelNumStr;
        }
        string localizedLevelIntroText = levelController.levelIntroText.Localize();
        if (!String.IsNullOrEmpty(localizedLevelIntroText))
        {
            levelIntroText += "\n" + localizedLevelIntroText;
            pauseMenuLevelName.text = localizedLevelIntroText;
        }

        // The intro is skipped when the scene model asks for it, when there is no text, or on a
        // retry.
        if (!sceneModel.skipIntro && !string.IsNullOrEmpty(levelIntroText) && !sceneModel.isRetry)
        {
            bool isSkippable = true;
            introText.gameObject.SetActive(true);
            yield return StartCoroutine(introText.ShowTextSequence(levelIntroText, isSkippable));
            introText.gameObject.SetActive(false);
        }

        // Silenced levels pass null to BGM. Other levels use their own clip, or the builder's
        // default music when that clip is null. Fades are 2 seconds either way.
        if (levelController.silenceBackgroundMusic)
        {
            BGM.Play(null, true, 2f, 2f); // null causes BGM to stop playing music
        }
        else
        {
            BGM.Play(levelController.backgroundAudioClip != null ? levelController.backgroundAudioClip : level.options.defaultMusic, true, 2f, 2f);
        }

        // PauseInit and zoom happen before LoadLevel. The level controller stays disabled until
        // LoadLevel enables it.
        PauseInit();
        AdjustZoom();
        
        LoadLevel(sceneModel.levelIndex, sceneModel.worldType, isReplay);

        System.GC.Collect();

    }

    /// <summary>
    /// Phones get the phoneZoom camera factor. Other devices shrink the tap trigger radius by 20%,
    /// e.g. 10 becomes 8. It is multiplied, so each call shrinks it again.
    /// </summary>
    void AdjustZoom()
    {
        // Adjust zoom out on phone and hack zoom out on tablet

        testTabletZoom = false;
        if(DeviceUtil.IsPhone && !testTabletZoom)
        {
            gameCamera.GetComponent<tk2dCamera>().ZoomFactor = phoneZoom;
        }
        else
        {
            tapTrigger.radius *= 0.8f;
        }
    }

    void ActivateLightworld()
    {
        renderOptions.Invert();
    }

    /// <summary>
    /// Builds the level through LevelBuilder, then enables the controller that IntroSequence left
    /// disabled.
    /// </summary>
    public void LoadLevel(int index, WorldType worldType, bool isReplay)
    {
        level.LoadLevel(levelController, worldType, isReplay);
        
        levelController.enabled = true;
    }


    /// <summary>
    /// Fades BGM and each sound generator's current audio over delay seconds. Generators with no
    /// current audio are skipped.
    /// </summary>
    void FadeOutSounds(float delay)
    {
        BGM.FadeOut(delay);
        foreach (SoundGenerator sg in level.soundGenerators)
        {
            if (sg.currentAudio != null)
            {
                sg.currentAudio.fadeOut(delay);
            }
        }
    }

    /// <summary>
    /// Hiding the pause button here also makes Escape do nothing during the win sequence.
    /// </summary>
    public void WinLevel()
    {
        hasWon = true;
        pauseButton.SetActive(false);
        player.gameObject.SetActive(false);
        StartCoroutine(PlayWinSequence());
    }

    /// <summary>
    /// Timeline: a full-circle sound ring and the end clip, then a sound fade over winFlashDelay
    /// seconds, an almost instant white fill, and two frames before cleanup. A 2 second flash
    /// follows, then the transition. With the defaults, about 5 seconds pass before the scene
    /// changes.
    /// </summary>
    IEnumerator PlayWinSequence()
    {
        tutorialTextMesh.SetTutorialText(string.Empty);
        
		// Make a sound for the enemies
		level.MakeSound(player.transform.position, 200, 10f, Color.white, 10, SoundType.FOOTSTEP, renderOptions.lineWidth * renderOptions.exitLineWidthScaler, 0f, Mathf.PI * 2f); //like the enemy dies
		
		if(levelEndAudioClip != null)
		{
			SoundKit.instance.playSound(levelEndAudioClip);
		}

        // Fade out music
        FadeOutSounds(winFlashDelay);
        yield return new WaitForSeconds(winFlashDelay);

        // The tiny duration fills the screen white at once. The two frame yields let it show
        // before CleanupLevel removes the level.
        screenFlasher.FadeIn(Color.white, 0.0001f);
        yield return 0;
        yield return 0;

        // Clean up level
        level.CleanupLevel();

        // Flash whites
        screenFlasher.FlashColor(Color.white, 2f);
        yield return new WaitForSeconds(2f);

        WinLevelTransition();

    }

    /// <summary>
    /// Sends the success analytics event. Completion is recorded only for levels that are not test
    /// levels.
    /// </summary>
    public void WinLevelLogic()
    {
        bool isTestWorld = LevelDatabase.IsTestLevel(sceneModel.levelIndex);
        RAC7Analytics.Finish(true, player.collectedTreasure, "normal");

        if (!isTestWorld)
        {
            GameModel.instance.CompleteLevel(sceneModel.levelIndex);
        }
    }

    /// <summary>
    /// winGame is set for the last level, or when the next level is a test level. With 10 levels,
    /// index 8 and levels[9].isTestLevel true, play returns to level select instead of advancing.
    /// </summary>
    void WinLevelTransition()
    {
        bool winGame = sceneModel.levelIndex == levelDatabase.levels.Count - 1;
        bool isTestWorld = LevelDatabase.IsTestLevel(sceneModel.levelIndex);
        if (sceneModel.levelIndex < levelDatabase.levels.Count - 1)
        {
            // if next level is the test world, we don't want to automatically advance to it yet
            if (levelDatabase.levels[sceneModel.levelIndex + 1].isTestLevel)
            {
                winGame = true;
            }
        }

        // Completion is recorded before any scene change is requested.
        WinLevelLogic();

        if (isTestWorld)
        {
            GameModel.instance.GotoLevelSelect(LevelSelectMode.ExitFromLevel, sceneModel.levelIndex, sceneModel.levelIndex);
        }
        else if (winGame)
        {
            // Normally this would just go to Credits, but we want to always go to level selects
            // Let's let the credits handler handle this.
            GameModel.instance.GotoLevelSelect(LevelSelectMode.ExitFromLevel, sceneModel.levelIndex, sceneModel.levelIndex);
        }
        else
        {
            // The next level gets a new scene model with advancedFromPreviousLevel set, so retry
            // and skip flags from this level do not carry over.
            int advancedLevel = sceneModel.levelIndex + 1;
            sceneModel = new GameSceneModel()
            {
                levelIndex = advancedLevel,
                advancedFromPreviousLevel = true,
                worldType = GameModel.instance.CurrentWorldType
            };
            GameModel.instance.GotoGame(sceneModel);
        }
    }

    /// <summary>
    /// Cleans up, records completion and goes straight to credits, without the win sequence.
    /// </summary>
    public void WinLastLevel()
    {
        level.CleanupLevel();
        WinLevelLogic();
        GameModel.instance.GotoCredits(true);
    }

    public void LoseLevel()
    {
        StartCoroutine(PlayLoseSequence());
    }

    /// <summary>
    /// Waits 2.8 s, fades sounds over 0.5 s, reports failure and fills the screen with the death
    /// colour. It then reloads the same scene model marked as a retry, so the next Awake flashes
    /// and IntroSequence skips the intro, and analytics gets the incremented attempt count.
    /// </summary>
    IEnumerator PlayLoseSequence()
    {
        player.gameObject.SetActive(false);
        yield return new WaitForSeconds(2.8f);

        FadeOutSounds(0.5f);

        yield return new WaitForSeconds(0.5f);

        RAC7Analytics.Finish(false, player.collectedTreasure, "normal");

        screenFlasher.FadeIn(renderOptions.deathColor, 0.0001f);
        yield return 0;

        sceneModel.isRetry = true;
        sceneModel.retryAttempt ++;
        level.CleanupLevel();
        GameModel.instance.GotoGame(sceneModel);
    }


    /// <summary>
    /// Ignored when the level was already starred or the treasure was taken in this run. The sound
    /// arc spans 0.3 either side of the angle from the treasure centre to the player; an angle of
    /// 1.0 gives 0.7 to 1.3.
    /// </summary>
    public void CollectTreasure(TreasurePickup treasure)
    {
        if (hasCollectedTreasure || player.collectedTreasure)
            return;
        
        player.collectedTreasure = true;
        float angleFromPlayer = treasure.rect.center.AngleTo(player.transform.position);
        float a1 = angleFromPlayer - 0.3f;
        float a2 = angleFromPlayer + 0.3f;
        level.MakeSound(player.transform.position, 40, 5, renderOptions.treasureColor, 5, SoundType.CUSTOM, renderOptions.lineWidth, a1, a2);
        SoundKit.instance.playSound(player.treasureSound);


        GameModel.instance.CollectTreasure(sceneModel.levelIndex);
        // The hint uses the count after GameModel.instance.CollectTreasure has run.
        string treasureHintText = string.Format(treasurePickupString.Localize(), GameModel.instance.TreasuresCollected, LevelDatabase.TreasureCount);
        tutorialTextMesh.SetTutorialText(treasureHintText, false, 5f);

    }


    /// <summary>
    /// Every set resets player movement and throw input. SoundKit is paused on true, but resumed
    /// only on a change from paused to unpaused. Background volume fades only when a background
    /// sound exists and BGM has music.
    /// </summary>
    public bool IsPaused
    {
        get { return isPaused;  }
        set
            {
                bool wasPaused = isPaused;
                isPaused = value;

                player.ResetMovement(); //reset the player input  
                player.GetComponent<PlayerThrowController>().Reset(); //reset the player input

                if (isPaused)
                {
                    SoundKit.instance.Pause();
                }
                else if (wasPaused)
                {
                    SoundKit.instance.Resume();
                }

                if(SoundKit.instance.backgroundSound != null && BGM.HasMusic)
                {
                    if (isPaused)
                    {
                        SoundKit.instance.backgroundSound.fadeTo(pauseMenuVolume, 0.5f);   
                    }
                    else if (wasPaused && !isPaused)
                    {
                        SoundKit.instance.backgroundSound.fadeTo(1f, 0.5f);                  
                    }
                }
            }
    }
    
    /// <summary>
    /// Snaps the pause button to transparent and fades it in over 4 s. It also hides the pause
    /// menu, collects its colliders and disables them.
    /// </summary>
    public void PauseInit()
    {
        pauseButton.SetActive(true);
        pauseButton.FadeOutSprites(0f, GoEaseType.ExpoOut, true, true);
        pauseButton.FadeInSprites(4f, GoEaseType.ExpoOut, true, true);

        pauseMenu.SetActive(false);
        pauseColliders = pauseMenu.GetComponentsInChildren<Collider>(true);
        pauseMenu.FadeOutSprites(0f, GoEaseType.ExpoOut, true, true);
        foreach (var collider in pauseColliders)
        {
            collider.enabled = false;
        }
    }

    /// <summary>
    /// IsPaused is set here and again inside PauseSequence, so the setter runs twice on each pause.
    /// </summary>
    public void OnPressPause()
    {
        if (!isPaused)
        {
            IsPaused = true;
            StartCoroutine(PauseSequence(isPaused));
        }
        else
        {
            OnPressResume();
        }

    }

    /// <summary>
    /// The parameter shadows the field. Time.timeScale is 0 while paused, so the waits use real
    /// seconds and the text tween runs time-scale independent. On resume, colliders are disabled
    /// first, and the pause button collider comes back only after the fade.
    /// </summary>
    IEnumerator PauseSequence(bool isPaused)
    {
        if(isPaused)
        {
            // fade in pause menu
            Time.timeScale = 0f;
            IsPaused = true;
            level.enabled = false;
            player.enabled = false;

            pauseButton.collider.enabled = false;

            // fade out pause button
            pauseButton.FadeOutSprites(pauseTransitionTime, GoEaseType.SineOut, true);

            pauseMenu.SetActive(true);

            // fade in pause menu
            pauseMenu.FadeInSprites(pauseTransitionTime, GoEaseType.SineOut, true);             
            
            Go.to(tutorialTextMesh.textMesh, pauseTransitionTime, new GoTweenConfig()
                .colorProp("color", new Color(1f,1f,1f,0f))
                .setEaseType(GoEaseType.SineOut)
                .setUpdateType(GoUpdateType.TimeScaleIndependentUpdate));

            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(pauseTransitionTime));

            foreach (var collider in pauseColliders)
            {
                collider.enabled = true;
            }
        }
        else
        {
            Time.timeScale = 1f;
            IsPaused = false;
            level.enabled = true;
            player.enabled = true;

            foreach (var collider in pauseColliders)
            {
                collider.enabled = false;
            }

            // fade out pause menu
            pauseMenu.FadeOutSprites(pauseTransitionTime, GoEaseType.SineOut, true);

            // fade in pause button
            pauseButton.FadeInSprites(pauseTransitionTime, GoEaseType.SineOut, true);

            tutorialTextMesh.textMesh.TweenColor(new Color(1f, 1f, 1f, 1f), pauseTransitionTime, GoEaseType.SineOut);

            yield return StartCoroutine(CoroutineUtil.WaitForRealSeconds(pauseTransitionTime));
            
            pauseButton.collider.enabled = true;
            pauseMenu.SetActive(false);
        }
    }

    public float TimeScaler
    {
        get { return Time.timeScale;  }
        set
        {
            Time.timeScale = value;
        }
    }

    /// <summary>
    /// Clears pause state at once, then runs the fade-out half of PauseSequence.
    /// </summary>
    public void OnPressResume()
    {
        IsPaused = false;
        StartCoroutine(PauseSequence(false));
    }

    /// <summary>
    /// Reports the restart, then reloads the same level index through ExitSequence.
    /// </summary>
    public void OnPressRestart()
    { 
        RAC7Analytics.Finish(false, player.collectedTreasure, "hitRestart");
        StartCoroutine(ExitSequence( () => GameModel.instance.GotoGame(sceneModel.levelIndex, true)));
    }

    public void OnPressExit()
    {
        RAC7Analytics.Finish(false, player.collectedTreasure, "hitExit");
        StartCoroutine(ExitSequence( () => GameModel.instance.GotoLevelSelect(LevelSelectMode.ExitFromLevel, sceneModel.levelIndex, sceneModel.levelIndex)));
    }

    /// <summary>
    /// Shuts off UI input, kills the player and drops paused sounds. timeScale is restored to 1
    /// before the scaled 2 second wait, which could not finish at 0. Then the fader tweens from 0
    /// to 1 and the completion action runs.
    /// </summary>
    IEnumerator ExitSequence(Action completionAction)
    {
        uiCamera.GetComponent<tk2dUICamera>().DisableEverything();
        UISelectionManager.Instance.Select(null);

        player.enabled = false;
        player.isDead = true;

        player.gameObject.SetActive(false);

        SoundKit.instance.KillPausedSounds();
        Time.timeScale = 1f;
        BGM.FadeOut(1f, false);
        AudioListener.pause = false;

        fader.Alpha = 0f;
        fader.gameObject.SetActive(true);
        fader.TweenAlpha(1f, 2f, GoEaseType.CubicOut);

        yield return new WaitForSeconds(2f);

        completionAction();
    }
}
