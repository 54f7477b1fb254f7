/*
 * Runs the title screen. Awake sets up the frame rate, social login, music and world type, and
 * hides the screens and sound generators. Start launches the intro. On the first visit in a run,
 * the intro shows the logo splash and then the sound info, and each can be skipped. The title
 * level then loads, the title sound generators get their spawn points with staggered starts, and
 * the play button fades in. Play fades out, then opens level 0 for a new player or the level
 * select otherwise.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class TitleController : MonoBehaviour
{
	public tk2dSprite fader;
	public tk2dTextMesh playButtonText;
	public tk2dTextMesh versionText;
	public LevelBuilder levelBuilder;
	public BaseLevelController titleLevel;
	
	public List<TitleSoundGenerator> soundGenerators;
	
	public GameObject titleObject;
	public GameObject soundInfoObject;
	public GameObject logoSplashObject;
	
	public Transform singleLineHeadphonesTransform;
	public Transform singleLineTextTransform;

	public Transform headphones;
	public tk2dTextMesh headphonesLineOne;
	public tk2dTextMesh headphonesLineTwo;

	public TweenSettings splashFadeIn;
	public TweenSettings splashFadeOut;
	public TweenSettings soundInfoFadeIn;
	public TweenSettings soundInfoFadeOut;

	public float delayBetweenLetters = 0.2f;
	public float delayBeforeButton = 3.0f;

	public float continueTimeScaler = 0.5f;

	public AudioClip backgroundAudioClip;
	
	public Texture2D googlePlaySaveTexture;

	bool skipFade = false;	

	/// <summary>
	/// Static, so it survives scene reloads within a run; PlaySequence clears it, so returning to
	/// the title skips the splashes and the world-type switch.
	/// </summary>
	private static bool firstTime = true;

	public float audioFadeInTime = 10;

	void Awake()
	{
		Application.targetFrameRate = 60;

		if (PlatformDetector.IsTV() || !PlatformDetector.IsMobile())
		{
			playButtonText.text = "play_button".Localize();
		}

		if (googlePlaySaveTexture != null)
		{
			GPSavedGameUtil.SetSaveTexture(googlePlaySaveTexture);
		}

		InitSocial();

		// On the first title visit, a player who has finished the dark world is moved to the light
		// world.
		if (firstTime && GameModel.instance.HasCompletedDarkWorld)
		{
			GameModel.instance.CurrentWorldType = WorldType.Lightworld;
		}


		Screen.sleepTimeout = SleepTimeout.NeverSleep;
		BGM.Play(backgroundAudioClip, true, audioFadeInTime, 2);
		soundInfoObject.SetActive(false);
		logoSplashObject.SetActive(false);
		titleObject.SetActive(false);

		// Kept off until TitleSequence enables them, so no bursts fire before the title level and
		// spawn points exist.
		foreach(TitleSoundGenerator sg in soundGenerators)
		{
			sg.enabled = false;
		}
	}

	void Start()
	{
		GameModel.instance.startedFromTitle = true;
		playButtonText.Alpha = 0;
		versionText.Alpha = 0;

		// When the first headphones line is empty, the icon and the second line move to their
		// single-line positions.
		if (headphonesLineOne.text.Length <= 0)
		{
			headphones.transform.position = singleLineHeadphonesTransform.position;
			headphonesLineTwo.transform.position = singleLineTextTransform.position;
		}
		
		// Start intro sequence now
		StartCoroutine(IntroSequence());
	}

	void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.LogWarning("Exiting");
			Application.Quit();
		}
	}
		
	public IEnumerator IntroSequence()
	{
		yield return new WaitForSeconds(.3f);

		if (firstTime)
		{
			// Each yield waits for the nested coroutine to finish, so the sound info follows the
			// splash.
			yield return StartCoroutine(FadeObjectSequence(logoSplashObject, splashFadeIn, splashFadeOut));
			yield return StartCoroutine(FadeObjectSequence(soundInfoObject, soundInfoFadeIn, soundInfoFadeOut));
		}
		
		yield return StartCoroutine(TitleSequence());
	}

	IEnumerator FadeObjectSequence(GameObject obj, TweenSettings fadeIn, TweenSettings fadeOut)
	{
		// Reset for each object, so a skip ends only the current screen.
		skipFade = false;

		obj.SetActive(true);
		// A zero-duration fade hides the sprites immediately, before the delayed fade-in.
		obj.FadeOutSprites(0, GoEaseType.ExpoOut, true, true);

		yield return new WaitForSeconds(fadeIn.delay);

		obj.FadeInSprites(fadeIn.duration, fadeIn.easeType, true, true);

		float startTime = Time.time;
		// Holds for the fade-in plus the fade-out delay and polls every frame, so a skip takes
		// effect at once; with duration 1 and delay 2 it holds for 3 seconds.
		while (Time.time - startTime < fadeIn.duration + fadeOut.delay && !skipFade)
		{
			yield return 0;
		}

		// A skip deactivates the object without fading it out.
		if (!skipFade)
		{
			obj.FadeOutSprites(fadeOut.duration, fadeOut.easeType, true, true);
			
			yield return new WaitForSeconds(fadeOut.duration);
		}

		obj.SetActive(false);

	}

	public void SkipSplashScreen()
	{
		skipFade = true;
	}

	public IEnumerator TitleSequence()
	{
		titleObject.SetActive(true);

		fader.Alpha = 0;
		fader.gameObject.SetActive(true);
		levelBuilder.LoadLevel(titleLevel, WorldType.Darkworld, false);
		playButtonText.collider.enabled = false;
		yield return new WaitForSeconds(1);

		int letterIndex = 0;
		foreach(TitleSoundGenerator sg in soundGenerators)
		{
			sg.enabled = true;
			
			// Probes the names prefix0 through prefix19; only the ones present in the level become
			// spawn points.
			for(int i = 0; i < 20; i++)
			{
				if (levelBuilder.HasNamedObject(sg.prefix+i))
				{
					GameObject obj = levelBuilder.GetNamedObject(sg.prefix+i, false);
					sg.SpawnPoints.Add(obj.transform);
				}
			}
			
			// Staggers each generator's first burst on top of its own random delay; with a 0.2 s
			// spacing, the third generator waits 0.4 s more.
			sg.timeUntilBurst += delayBetweenLetters *letterIndex++;
		}
		
		// Wait for title letters to appear
		yield return new WaitForSeconds(delayBeforeButton);

		// Fade in the play button
		versionText.TweenAlpha(1, 3, GoEaseType.CubicInOut);
		playButtonText.TweenAlpha(1, 3, GoEaseType.CubicInOut);
		playButtonText.collider.enabled = true;

		// Hover stays off during the 3-second fade-in and is turned back on before the button is
		// selected.
		playButtonText.GetComponent<tk2dUIItem>().isHoverEnabled = false;

		yield return new WaitForSeconds(3);

		playButtonText.GetComponent<tk2dUIItem>().isHoverEnabled = true;

		UISelectionManager.Instance.Select(playButtonText.GetComponent<UISelection>());
	}
	
	#region ClickMethods
	public void Play()
	{
		StartCoroutine(PlaySequence());
	}
	
	IEnumerator PlaySequence()
	{
		// Disabling the collider first stops repeated clicks from starting another sequence.
		playButtonText.collider.enabled = false;
		Go.killAllTweensWithTarget(playButtonText);

		foreach(TitleSoundGenerator gen in soundGenerators)
		{
			gen.gameObject.SetActive(false);
		}
		
		fader.gameObject.SetActive(true);
		fader.TweenAlpha(1, 2, GoEaseType.CubicOut);

		// The music fades only when going straight into level 0; otherwise it keeps playing into
		// the level select.
		if (GameModel.instance.UnlockedLevel == 0)
		{
			BGM.FadeOut(2f, false);
		}

		yield return new WaitForSeconds(2);

		firstTime = false;

		if (GameModel.instance.UnlockedLevel == 0)
		{
			GameModel.instance.GotoGame(0);
		}
		else if (GameModel.instance.HasCompletedDarkWorld)
		{
			// Passes the light-world unlocked level instead of the dark-world one.
			GameModel.instance.GotoLevelSelect(LevelSelectMode.Select, 0, GameModel.instance.UnlockedLightLevel);
		}
		else
		{
			GameModel.instance.GotoLevelSelect(LevelSelectMode.Select, 0, GameModel.instance.UnlockedLevel);
		}
	}
	#endregion

	void SkipSoundCheck()
	{
		skipFade = true;
	}

	int tapCount = 0;
	void OnTapCheat()
	{
		tapCount++;
		if (tapCount == 5)
		{
		}
	}

	void InitSocial()
	{
		bool inSync = true;
		// Automatic login is attempted only if the player has not signed out from the options
		// screen.
		if( GameModel.instance.SignedOut)
		{
			inSync = false;
		}

		// initiate login if not already
		if( inSync)
		{
			SocialUtil.Login();
		}
	}
}
