/*
 * Builds the level-select scene as a horizontal chain of level boxes joined by 2D joints, then
 * runs one intro sequence picked by the scene model's mode. Awake gets the scene model, or builds
 * a test one, and copies the level list. Start trims that list, clamps the from and to indices,
 * builds the boxes and starts the intro coroutine. Every frame, Update turns mouse drags and swipe
 * velocity into camera-target motion and clamps it. It then blends the camera toward
 * cameraZoomTarget by TrackTargetAmount and sets the zoom from ZoomAmount. Go tweens drive both
 * values by property name, and DisableInput turns dragging off while a sequence runs.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using System.Collections;
using InControl;

public class LevelSelectController : MonoBehaviour
{
	#region Inspector variables

	[HideInInspector] public LevelDatabase levelDatabase;

	public tk2dSprite fader;

	public GameObject levelBoxPrefab;

	public Camera mainCamera;

	public tk2dCamera mainCamera2d;

	public Transform rightBoundsCollider;

	public tk2dUICamera uiCamera;

	public tk2dUICamera gameCamera;

	public OptionsController options;

	public Transform cameraTarget;
	public Transform camSlideStartMarker;

	/// <summary>
	/// Horizontal spacing in world units: box i sits at x = distanceBetween * i, and the camera
	/// clamp and right bounds collider are derived from it.
	/// </summary>
	public float distanceBetween = 150.0f;

	/// <summary>
	/// Range for each box's random vertical offset; with both at -10, every box gets exactly -10
	/// before the sine term is added.
	/// </summary>
	public float minRandY = -10.0f;
	public float maxRandY = -10.0f;
	/// <summary>
	/// ySinePeriodScaler is the phase step per box index and ySineScaler is the amplitude of the
	/// sine added to y.
	/// </summary>
	public float ySinePeriodScaler = 1.0f;
	public float ySineScaler = 1.0f;

	public GoEaseType introEaseType;
	/// <summary>
	/// The select intro slide lasts introSlideTime plus introSlideTimePerLevel per target index,
	/// e.g. 2 + 10 * 0.2 = 4 seconds for box 10.
	/// </summary>
	public float introSlideTime = 2.0f;
	public float introSlideTimePerLevel = 0.2f;

	public float progressionSlideTime = 3.0f;
	public float progressionZoomTime = 2.0f;
	public float progressionDelayTime = 0.5f;

	/// <summary>
	/// These seed the test scene model that Awake builds when no LevelSelectSceneModel is handed
	/// in.
	/// </summary>
	public LevelSelectMode testMode;
	public int testFromLevel;
	public int testToLevel;

	/// <summary>
	/// In test mode with testEnabled set, these replace saved state: box i is locked when i &gt;=
	/// testUnlockedLevel and starred when i &lt; testStarredLevel, and likewise for the light
	/// thresholds.
	/// </summary>
	public bool testEnabled = true;
	public int testUnlockedLevel = 5;
	public int testStarredLevel = 5;
	public int testUnlockedLightLevel = 5;
	public int testStarredLightLevel = 5;

    [Multiline] public string lightWorldUnlockString;

    public AudioClip backgroundAudioClip;

	#endregion

	#region Properties

	public LevelSelectSceneModel SceneModel
	{
		get { return sceneModel; }
	}

	#endregion

	#region Component references

	/// <summary>
	/// One box per entry of the trimmed level list, in the same order, so an index into levelBoxes
	/// is also an index into levelList.
	/// </summary>
	[HideInInspector] public List<LevelBox> levelBoxes = new List<LevelBox>();

	#endregion

	#region Private variables

	private LevelSelectSceneModel sceneModel;

	private List<BaseLevelController> levelList;

	private GoTween introTween;

    public List<GameObject> uiRenderables;

	/// <summary>
	/// Box count used for the camera clamp and the right bound; it can be one less than
	/// levelBoxes.Count when the last box is deactivated.
	/// </summary>
	private int numLevels;

	/// <summary>
	/// These turn held bumpers into repeated presses for stepping the selection.
	/// </summary>
	private InputKeyRepeater leftBumperRepeater = new InputKeyRepeater();
	private InputKeyRepeater rightBumperRepeater = new InputKeyRepeater();

	public LevelSelectInputHelper inputHelper;

    /// <summary>
    /// ClampX keeps the camera target x between this left padding and the last counted box's x
    /// minus the right padding.
    /// </summary>
    public float cameraClampPaddingLeft;
    public float cameraClampPaddingRight = 150.0f;

    public GameObject worldChangeButtons;

	#endregion

	#region Unity lifecycle

	/// <summary>
	/// The world-change buttons start with their sprites faded out and stay active only if light
	/// levels are unlocked. The options panel starts hidden.
	/// </summary>
	private void Awake()
	{
		levelDatabase = LevelDatabase.Get;

		Extensions.FadeInSprites(worldChangeButtons, 0.0f, GoEaseType.ExpoOut);
		worldChangeButtons.SetActive(GameModel.instance.HasUnlockedLightLevels);

        BGM.Play(backgroundAudioClip, true, 2.0f, 2.0f);
        Analytics.changeScreen("Level Select");

		options.gameObject.SetActive(false);
		options.gameObject.FadeOutSprites(0.0f, GoEaseType.ExpoOut);

		sceneModel = GameModel.instance.sceneModel as LevelSelectSceneModel;

		// With no LevelSelectSceneModel handed in, a test model built from the inspector fields
		// lets the scene run on its own.
		if (sceneModel == null)
		{
			sceneModel = new LevelSelectSceneModel();
			sceneModel.mode = testMode;
			sceneModel.fromLevel = testFromLevel;
			sceneModel.toLevel = testToLevel;
			sceneModel.testMode = true;

			levelList = LevelDatabase.Get.levels;
		}
		else
		{
			levelList = LevelDatabase.Get.levels;
		}

		// ToList makes a separate list, so the removals in Start do not change the database's
		// list.
		levelList = levelList.ToList();
	}

	private void Start()
	{
		ToggleUIElements(false, 0);

		Application.targetFrameRate = 60;

		// Remove levels beyond the visible range (test levels are kept)
		for (int i = 0; i < levelList.Count; ++i)
		{
			// Keeps indices 0 through UnlockedLevel + 2, plus test levels; with UnlockedLevel 3,
			// non-test entries from index 6 on are removed. The i-- re-checks the element that
			// RemoveAt shifts into slot i.
			if (i > GameModel.instance.UnlockedLevel + 2 && !levelList[i].isTestLevel)
			{
				levelList.RemoveAt(i);
				i--;
			}
		}

		// The intro sequences index levelBoxes directly with these values, so they must fall
		// inside the trimmed list.
		sceneModel.fromLevel = Mathf.Clamp(sceneModel.fromLevel, 0, levelList.Count - 1);
		sceneModel.toLevel = Mathf.Clamp(sceneModel.toLevel, 0, levelList.Count - 1);


		// Update reads cameraZoomTarget.position every frame, so it needs a value before the first
		// frame.
		cameraZoomTarget = cameraTarget;

		fader.Alpha = 1.0f;
		fader.gameObject.SetActive(true);
		fader.TweenAlpha(0.0f, 2.0f, GoEaseType.CubicIn);

		// Instantiated copies keep this inactive state, so BuildLevelBoxes activates each one.
		levelBoxPrefab.SetActive(false);

		BuildLevelBoxes();

		if (sceneModel.mode == LevelSelectMode.Select)
		{
			// The routine is stored so that OnScrollPress can stop the slide when the player grabs
			// the camera.
			selectRoutine = SelectIntroSequence();
			StartCoroutine(selectRoutine);
		}
		else if (sceneModel.mode == LevelSelectMode.LevelProgression)
		{
			StartCoroutine(ProgressionIntroSequence());
		}
		else if (sceneModel.mode == LevelSelectMode.ExitFromLevel)
		{
			StartCoroutine(ExitLevelIntroSequence());
		}
	    else if (sceneModel.mode == LevelSelectMode.LightWorldUnlock)
	    {
	        StartCoroutine(LightWorldUnlockSequence());
	    }
	}

	private void OnDestroy()
	{
		if (Application.isPlaying)
		{
			if (tk2dUIManager.Instance__NoCreate != null)
			{
			}
		}
	}

	#endregion

	#region Setup

	/// <summary>
	/// Works in two passes. The first spawns each box at x = distanceBetween * i, with y from the
	/// random range plus a randomly phased sine. The second joins neighbours through connectedBody,
	/// fixes the outer joints of the end boxes to anchors, and applies lock and star state.
	/// </summary>
	private void BuildLevelBoxes()
	{
		// A random phase gives the wave a different shape on each visit.
		float sinePhase = UnityEngine.Random.value * 10000;

		bool hasTestLevels = false;

		for (int i = 0; i < levelList.Count; ++i)
		{
			float y = UnityEngine.Random.Range(minRandY, maxRandY);
			y += Mathf.Sin(sinePhase + i * ySinePeriodScaler) * ySineScaler;

			Vector3 pos = new Vector3(distanceBetween * i, y, 0);
			GameObject go = Instantiate(levelBoxPrefab, pos, Quaternion.identity) as GameObject;
			go.SetActive(true);

			LevelBox levelBox = go.GetComponent<LevelBox>();
			levelBoxes.Add(levelBox);
		}

		numLevels = levelList.Count;

		// These are points one spacing beyond each end, where a box before index 0 and one after
		// the last box would sit.
		Vector2 firstAnchor = new Vector2(-distanceBetween, 0);
		Vector2 lastAnchor = new Vector2(distanceBetween * numLevels, 0);

		for (int i = 0; i < numLevels; ++i)
		{
			LevelBox box = levelBoxes[i];
			BaseLevelController level = levelList[i];

			if (level == null)
			{
				Debug.LogError("Null level at index " + i);
				continue;
			}

			if (i < numLevels - 1)
			{
				box.connection = levelBoxes[i + 1].transform;
			}

			if (i == 0)
			{
				box.leftJoint.connectedAnchor = firstAnchor;
				box.rightJoint.connectedBody = levelBoxes[i + 1].rigidbody2D;
			}
			else if (i == numLevels - 1)
			{
				box.rightJoint.connectedAnchor = lastAnchor;
				box.leftJoint.connectedBody = levelBoxes[i - 1].rigidbody2D;
			}
			else
			{
				box.leftJoint.connectedBody = levelBoxes[i - 1].rigidbody2D;
				box.rightJoint.connectedBody = levelBoxes[i + 1].rigidbody2D;
			}

		    // dark / light worlds
		    bool locked = !GameModel.instance.HasUnlockedLevel(i);
            bool starred = GameModel.instance.HasStarredLevel(i);

		    bool lightLocked = !GameModel.instance.HasUnlockedLightLevel(i);
            bool lightStarred = GameModel.instance.HasStarredLevel(i);

			// web and test levels are always unlocked
			if (level.levelType == BaseLevelController.LevelType.Web || level.isTestLevel)
			{
                locked = false;
			    lightLocked = false;
			}

			// This runs after the web/test unlock, so test thresholds win over it.
			if (sceneModel.testMode && testEnabled)
			{
                locked = i >= testUnlockedLevel;
				starred = i < testStarredLevel;
                lightLocked = i >= testUnlockedLightLevel;
                lightStarred = i < testStarredLightLevel;
			}

			box.levelSelect = this;
			// The box gets both its position i in the chain and the level's own index from the
			// database.
			box.Init(level.LevelName, i, level.index);
			box.SetLocked(locked);
			box.SetStarred(starred);
		    box.SetLightLocked(lightLocked);
            box.SetLightStarred(lightStarred);

			if (level.isTestLevel)
			{
				box.MakeTestLevel();
				hasTestLevels = true;
			}
		}

		// The box right after the last unlocked level is shown hidden. Its right joint swaps the
		// body link for a fixed anchor at the neighbour's current position, so the visible chain
		// ends there. Example: UnlockedLevel 3 with 10 levels leaves 6 boxes; box 4 is hidden and
		// box 5 is deactivated below.
		if (GameModel.instance.UnlockedLevel + 1 < levelBoxes.Count)
		{
			// make the appropriate level box hidden
			LevelBox levelBox = levelBoxes[GameModel.instance.UnlockedLevel + 1];
			levelBox.MakeHidden();

			if (levelBox.rightJoint.connectedBody != null)
			{
				levelBox.rightJoint.connectedAnchor = levelBox.rightJoint.connectedBody.transform.position;
				levelBox.rightJoint.connectedBody = null;
			}

			// The faded connector is used only when a box exists to its right.
			if (GameModel.instance.UnlockedLevel + 2 < levelBoxes.Count)
			{
				levelBox.UseFadedConnector();
			}
		}

		// disable out of scope levels
		if (GameModel.instance.UnlockedLevel + 2 < levelBoxes.Count)
		{
			// Without test levels this is the last box, since trimming stops at UnlockedLevel + 2.
			// The decrement then keeps the camera clamp and right bound off the inactive box.
			levelBoxes[GameModel.instance.UnlockedLevel + 2].gameObject.SetActive(false);

			if (!hasTestLevels)
				numLevels--;
		}

		// The right bound sits one spacing past the last counted box.
		rightBoundsCollider.SetLocalX(distanceBetween * numLevels);
	}

	/// <summary>
	/// The camera target jumps to the start marker and tweens to the clamped x of the target box.
	/// Clamping is off meanwhile so that Update does not overwrite the tween.
	/// </summary>
	private IEnumerator SelectIntroSequence()
	{
		ToggleUIElements(false, 1.5f);

		LevelBox targetLevel = levelBoxes[sceneModel.toLevel];

		clamping = false;

		float waitTime = introSlideTime + sceneModel.toLevel * introSlideTimePerLevel;
		cameraTarget.SetLocalX(camSlideStartMarker.position.x);
		introTween = cameraTarget.TweenLocalXPosition(ClampX(targetLevel.transform.localPosition.x), waitTime, GoEaseType.CubicOut);

		yield return new WaitForSeconds(waitTime);

		clamping = true;

		ToggleUIElements(true, 1.5f);
	}

	/// <summary>
	/// The sequence starts fully zoomed on the box of the level just left, because a zero duration
	/// sets the zoom values at once. It then zooms out over two seconds with input locked.
	/// </summary>
	private IEnumerator ExitLevelIntroSequence()
	{
		DisableInput(true);
		ToggleUIElements(false, 1.5f);

		LevelBox startLevel = levelBoxes[sceneModel.fromLevel];

		cameraTarget.SetLocalX(ClampX(startLevel.transform.position.x));

		yield return StartCoroutine(ZoomInSequence(startLevel, 0.0f));
		yield return StartCoroutine(ZoomOutSequence(2.0f));

		DisableInput(false);
		ToggleUIElements(true, 1.5f);
	}

	/// <summary>
	/// The camera target becomes the start box's own transform. The sequence zooms out from it,
	/// slides to the target box, replays its unlock, then zooms in and enters the level. Input is
	/// never re-enabled because the scene changes at the end.
	/// </summary>
	private IEnumerator ProgressionIntroSequence()
	{
		DisableInput(true);
		ToggleUIElements(false, 1.5f);

		clamping = false;

		LevelBox startLevel = levelBoxes[sceneModel.fromLevel];
		LevelBox targetLevel = levelBoxes[sceneModel.toLevel];
		// Locking the box first lets UnlockSequence play the unlock visibly.
		targetLevel.SetLocked(true);

		cameraTarget = startLevel.transform;

		yield return StartCoroutine(ZoomInSequence(startLevel, 0.0f));
		yield return StartCoroutine(ZoomOutSequence(progressionZoomTime));
		yield return new WaitForSeconds(progressionDelayTime);
		yield return StartCoroutine(TransferCameraTarget(targetLevel.transform, progressionSlideTime));

		yield return StartCoroutine(targetLevel.UnlockSequence(1.0f, false));
		yield return new WaitForSeconds(progressionDelayTime);
		yield return StartCoroutine(ZoomInSequence(targetLevel, progressionZoomTime, true));
	}

	private IEnumerator LightWorldUnlockSequence()
	{
		DisableInput(true);
		ToggleUIElements(false, 1.5f);
		isScrolling = true;

        Extensions.SetActiveRecursive(worldChangeButtons, true);
        worldChangeButtons.FadeOutSprites(0.0f, GoEaseType.ExpoOut);

		clamping = false;
		
		LevelBox lastLevel = levelBoxes[levelBoxes.Count - 1];
		LevelBox targetLevel = levelBoxes[sceneModel.toLevel];

		// The camera starts 1000 units past the last box and slides back over five seconds to the
		// target box before the world type switches.
		cameraTarget.SetLocalX(lastLevel.transform.position.x + 1000.0f);
		yield return new WaitForSeconds(1.0f);

		float waitTime = 5.0f;
		cameraTarget.TweenLocalXPosition(ClampX(targetLevel.transform.localPosition.x), waitTime, GoEaseType.CubicOut);

	    yield return new WaitForSeconds(waitTime);
        worldChangeButtons.FadeInSprites(1.0f, GoEaseType.ExpoOut);

        yield return new WaitForSeconds(2.0f);

        GameModel.instance.CurrentWorldType = WorldType.Lightworld;

		yield return new WaitForSeconds(1.0f);

		clamping = true;

		DisableInput(false);
		ToggleUIElements(true, 1.5f);
		isScrolling = false;
	}

	/// <summary>
	/// A temporary transform starts at the current target and eases toward newTarget's live
	/// position each frame, so a moving box is still tracked. At half the duration, InverseLerp
	/// gives 0.5 and the exponential in-out ease also gives 0.5. When the time runs out,
	/// cameraTarget becomes newTarget itself.
	/// </summary>
	private IEnumerator TransferCameraTarget(Transform newTarget, float duration)
	{
		GameObject tempObject = new GameObject("TransferTransform");
		tempObject.transform.position = cameraTarget.position;
		cameraTarget = tempObject.transform;

		Vector3 startPos = tempObject.transform.position;
		float startTime = Time.time;

		while (Time.time <= startTime + duration)
		{
			float scaler = Mathf.InverseLerp(startTime, startTime + duration, Time.time);
			scaler = GoEaseExponential.EaseInOut(scaler, 0, 1, 1);
			tempObject.transform.position = Vector3.Lerp(startPos, newTarget.position, scaler);
			yield return null;
		}

		cameraTarget = newTarget;
	}

	private float baseCameraZoom;
	public Transform cameraZoomTarget;
	/// <summary>
	/// _trackTargetAmount blends the camera between cameraTarget (0) and cameraZoomTarget (1).
	/// _zoomAmount sets ZoomFactor = 1 + _zoomAmount * camZoomAmount, e.g. 6 at full zoom with the
	/// default 5.
	/// </summary>
	private float _trackTargetAmount;
	private float _zoomAmount;

	/// <summary>
	/// The Go tweens set properties by name, so "ZoomAmount", "TrackTargetAmount" and the box's
	/// "FadeOut" must match real properties. Tracking is complete by half the duration and the box
	/// fade by a quarter. A zero duration sets all three at once and does not enter the game.
	/// </summary>
	private IEnumerator ZoomInSequence(LevelBox target, float duration, bool gotoGameOnComplete = false)
	{
		cameraZoomTarget = target.transform;

		if (duration > 0.0f)
		{
			Go.to(this, duration, new GoTweenConfig().floatProp("ZoomAmount", 1.0f).setEaseType(GoEaseType.CubicIn));
			Go.to(target, duration * 0.25f, new GoTweenConfig().floatProp("FadeOut", 1.0f).setEaseType(GoEaseType.SineOut));
			Go.to(this, duration * 0.5f, new GoTweenConfig().floatProp("TrackTargetAmount", 1.0f).setEaseType(GoEaseType.SineOut));

			yield return new WaitForSeconds(duration);

			if (gotoGameOnComplete)
			{
				GameModel.instance.GotoGame(target.levelIndex);
			}
		}
		else
		{
			TrackTargetAmount = 1.0f;
			ZoomAmount = 1.0f;
			target.FadeOut = 1.0f;
		}
	}


	/// <summary>
	/// It fades the box from the current cameraZoomTarget, so a zoom-in must have set that target
	/// first. The box fade-back starts halfway through.
	/// </summary>
	private IEnumerator ZoomOutSequence(float duration)
	{
		Go.to(this, duration, new GoTweenConfig().floatProp("ZoomAmount", 0.0f).setEaseType(GoEaseType.CubicOut));
		Go.to(cameraZoomTarget.GetComponent<LevelBox>(), duration * 0.5f, new GoTweenConfig().floatProp("FadeOut", 0).setDelay(duration * 0.5f).setEaseType(GoEaseType.SineIn));
		Go.to(this, duration, new GoTweenConfig().floatProp("TrackTargetAmount", 0.0f).setEaseType(GoEaseType.SineIn));

		yield return new WaitForSeconds(duration);
	}

	public void ToggleUIElements(bool val, float duration = 1.5f)
	{
		foreach (GameObject renderable in uiRenderables)
		{
			if (val)
				renderable.FadeInSprites(duration, GoEaseType.ExpoOut);
			else
				renderable.FadeOutSprites(duration, GoEaseType.ExpoOut);
		}
	}

	#endregion

	#region Input

	/// <summary>
	/// Escape quits. The bumpers step the selection while the options panel is closed. A mouse drag
	/// moves the camera target opposite to the pointer, in world units: 30 pixels at camera scale 2
	/// moves it 15. After release, the decaying swipe velocity keeps adding to x each frame.
	/// </summary>
	private void Update()
	{
		if (Input.GetKeyDown(KeyCode.Escape))
		{
			Debug.LogWarning("Exiting");

			Application.Quit();
		}

		leftBumperRepeater.Update(InputManager.ActiveDevice.LeftBumper, null);
		rightBumperRepeater.Update(InputManager.ActiveDevice.RightBumper, null);

		if (!options.gameObject.activeInHierarchy)
		{
			if (leftBumperRepeater.WasPressed)
			{
				inputHelper.SelectPrevLevel();
			}
			else if (rightBumperRepeater.WasPressed)
			{
				inputHelper.SelectNextLevel();
			}
		}

		Vector3 camPos = cameraTarget.position;

		if (!inputDisabled)
		{
			if (Input.GetMouseButtonDown(0))
			{
				OnScrollPress();
				isScrolling = true;
				lastX = Input.mousePosition.x;
				swipeVelocityTracker.Zero();
			}

			if (Input.GetMouseButtonUp(0))
			{
				OnScrollRelease();
				if (isScrolling)
				{
					SwipeVX = swipeVelocityTracker.Get;
					isScrolling = false;
				}
			}

			if (isScrolling)
			{
				if (Input.GetMouseButton(0))
				{
					float x = Input.mousePosition.x;
					float delta = x - lastX;
					delta /= mainCamera2d.GetCurrentScale().x;

					lastX = x;
					camPos.x += -delta;
					swipeVelocityTracker.AddValue(-delta);
				}
			}
			else
			{
				camPos.x += swipeVX;
			}
		}

		// With clamping off, the target is not written back, which leaves its position to the
		// running tween or sequence.
		if (clamping)
		{
			camPos.x = ClampX(camPos.x);
			cameraTarget.position = camPos;
		}

		// The z is kept from the camera so only x and y follow the blend.
		Vector3 targetPos = Vector3.Lerp(camPos, cameraZoomTarget.position, _trackTargetAmount);
		targetPos.z = mainCamera.transform.position.z;

		mainCamera.transform.position = targetPos;

		mainCamera2d.ZoomFactor = 1.0f + _zoomAmount * camZoomAmount;
	}

	/// <summary>
	/// Example: numLevels 6, spacing 150 and right padding 150 give a maximum of 5 * 150 - 150 =
	/// 600.
	/// </summary>
	private float ClampX(float x)
	{
		return Mathf.Clamp(x, cameraClampPaddingLeft, (numLevels - 1) * distanceBetween - cameraClampPaddingRight);
	}

	/// <summary>
	/// Input, UI, music and screen fade out together over two seconds, while the zoom-in on that
	/// box ends by entering the level.
	/// </summary>
	public void OnSelectLevel(int index)
	{
		DisableInput(true);
		ToggleUIElements(false, 2.0f);

		BGM.FadeOut(2.0f, false);
		fader.TweenAlpha(1.0f, 2.0f, GoEaseType.CubicOut);
		StartCoroutine(ZoomInSequence(levelBoxes[index], 2.0f, true));
	}

	/// <summary>
	/// Besides the drag flag, this turns off the selection manager and all input on both UI
	/// cameras, and turns them back on in reverse order.
	/// </summary>
	public void DisableInput(bool val)
	{
		inputDisabled = val;

		if (val)
		{
			UISelectionManager.Instance.enabled = false;

			uiCamera.DisableEverything();
			gameCamera.DisableEverything();
		}
		else
		{
			uiCamera.EnableEverything();
			gameCamera.EnableEverything();

			UISelectionManager.Instance.enabled = true;
		}
	}

	#endregion

	#region Variables
	private float lastX;
	private bool inputDisabled;
	private bool isScrolling;
	private Vector3 touchStart;
	private Vector3 posAtStart;
	private float swipeVX;
	private VelocityTracker swipeVelocityTracker = VelocityTracker.Create(4);
	private bool clamping = true;
	#endregion

	#region Swipe

	public float swipeVelocityFadeTime = 0.5f;

	public float SwipeVX
	{
		get { return swipeVX; }
		set { swipeVX = value; }
	}

	private GoTween swipeTween;


	public float scrollScaler = 1.0f;

	/// <summary>
	/// A press during the select intro cancels it: the slide tween and routine stop, clamping comes
	/// back and the UI shows. Any swipe-decay tween still running is destroyed so it stops changing
	/// SwipeVX.
	/// </summary>
	public void OnScrollPress()
	{
		if (isScrolling) return;

		if (introTween != null && selectRoutine != null)
		{
			introTween.destroy();
			introTween = null;
			clamping = true;
			StopCoroutine(selectRoutine);
			ToggleUIElements(true, 1.5f);
		}

		isScrolling = true;
		swipeVelocityTracker.Zero();

		if (swipeTween != null)
		{
			swipeTween.destroy();
		}
	}

	/// <summary>
	/// The release velocity is tweened to zero over swipeVelocityFadeTime through the SwipeVX
	/// property, so the camera glides to a stop.
	/// </summary>
	public void OnScrollRelease()
	{
		isScrolling = false;
		swipeVX = swipeVelocityTracker.Get;
		swipeTween = Go.to(this, swipeVelocityFadeTime, new GoTweenConfig().floatProp("SwipeVX", 0.0f));
	}

	public float TrackTargetAmount
	{
		get { return _trackTargetAmount; }
		set { _trackTargetAmount = value; }
	}

	public float ZoomAmount
	{
		get { return _zoomAmount; }
		set { _zoomAmount = value; }
	}

	public float camZoomAmount = 5.0f;

	#endregion

	#region Button clicks

	public void OnClickBack()
	{
		DisableInput(true);
		StartCoroutine(BackSequence());
	}

	public void OnClickOptions()
	{
		options.Show();
	}

	public void OnClickQuit()
	{
		Debug.Log("Application.Quit()");

		Screen.showCursor = true;
		Application.Quit();
	}

	/// <summary>
	/// Fades to black while the camera target slides back to the start marker, then loads the title
	/// after the two-second fade.
	/// </summary>
	private IEnumerator BackSequence()
	{
		ToggleUIElements(false, 0.5f);
		clamping = false;
		fader.TweenAlpha(1.0f, 2.0f, GoEaseType.CubicOut);
		cameraTarget.TweenPosition(camSlideStartMarker.position, 2.0f, GoEaseType.SineIn, null);

		yield return new WaitForSeconds(2.0f);

		GameModel.instance.GotoTitle();
	}

	/// <summary>
	/// worldSwitchSequence serves as a lock: repeat toggles are ignored, and the buttons' sound and
	/// collider stay off until the half-second switch clears it.
	/// </summary>
	private void ToggleWorld()
	{
		if (worldSwitchSequence != null) return;

		worldChangeButtons.GetComponent<tk2dUISoundItem>().enabled = false;
		worldChangeButtons.collider.enabled = false;

		if (GameModel.instance.CurrentWorldType == WorldType.Lightworld)
		{
			worldSwitchSequence = WorldSwitchSequence(WorldType.Darkworld);
		}
		else
		{
			worldSwitchSequence = WorldSwitchSequence(WorldType.Lightworld);
		}

		StartCoroutine(worldSwitchSequence);
	}

	private IEnumerator WorldSwitchSequence(WorldType worldType)
	{
		GameModel.instance.CurrentWorldType = worldType;
		yield return new WaitForSeconds(0.5f);
		
		worldSwitchSequence = null;
		worldChangeButtons.GetComponent<tk2dUISoundItem>().enabled = true;
		worldChangeButtons.collider.enabled = true;
	}

	#endregion

	#region Debug

	[ContextMenu("Zoom Out")]
	private void TestZoomOut()
	{
		StartCoroutine(ZoomOutSequence(testZoomTime));
		uiCamera.EnableEverything();
	}

	public float testZoomTime = 2.0f;

	[ContextMenu("Zoom In")]
	private void TestZoomIn()
	{
		uiCamera.DisableEverything();
		StartCoroutine(ZoomInSequence(levelBoxes[0], testZoomTime));
	}

	[ContextMenu("Slide-in intro")]
	private void TestIntroSequence()
	{
		StartCoroutine(TestIntroSequenceCoroutine());
	}

	/// <summary>
	/// Waits a second, then replays the select intro from the test from and to indices.
	/// </summary>
	private IEnumerator TestIntroSequenceCoroutine()
	{
		yield return new WaitForSeconds(1.0f);

		sceneModel.fromLevel = testFromLevel;
		sceneModel.toLevel = testToLevel;

		StartCoroutine(SelectIntroSequence());
	}

	#endregion

	#region World stuff

	private IEnumerator worldSwitchSequence;

	#endregion

	#region Select routine

	private IEnumerator selectRoutine;

	#endregion
}

/// <summary>
/// Carried through GameModel.instance.sceneModel. mode picks the intro in Start, and fromLevel and
/// toLevel are box indices that Start clamps.
/// </summary>
public class LevelSelectSceneModel : SceneModel
{
	public LevelSelectMode mode;
	public int fromLevel;
	public int toLevel;
	public bool testMode;
}
