/*
 * Moves the selection along the controller's level boxes by index. Bumper presses change the
 * index; Update clamps it, marks the new box selected, and tweens the camera target to it unless
 * the mouse is in use. FixedUpdate pushes the selected box's rigidbody with the right stick.
 */
using UnityEngine;
using InControl;

public class LevelSelectInputHelper : InputSelectionAnimation
{
	public int selectedLevelIndex;
	public LevelSelectController levelSelectController;
	public TweenSettings tweenSettings;

    public float stickMovementForce = 50.0f;

    public UISelection selectionItem;

    private LevelBox currentBox;

	private void Start()
	{
		selectedLevelIndex = levelSelectController.SceneModel.toLevel;
	}

	private void OnEnable()
    {
	}

	private void OnDisable()
	{
        SetSelectedBox(null);
	}

	private void Update()
	{
		// Clamping each frame keeps the index valid for the boxes that exist.
		selectedLevelIndex = Mathf.Clamp(selectedLevelIndex, 0, levelSelectController.levelBoxes.Count - 1);

		LevelBox newBox = levelSelectController.levelBoxes[selectedLevelIndex];
		if (newBox != currentBox)
		{
			SetSelectedBox(newBox);

			if (newBox != null && !UISelectionManager.Instance.usingMouse)
			{
				// Killing earlier tweens stops rapid presses from stacking camera moves.
				Go.killAllTweensWithTarget(levelSelectController.cameraTarget);
				levelSelectController.cameraTarget.TweenLocalXPosition(newBox.transform.position.x, tweenSettings.duration, tweenSettings.easeType);
			}
		}
	}

    private void FixedUpdate()
    {
        if (currentBox != null)
        {
            currentBox.rigidbody2D.AddForce(InputManager.ActiveDevice.RightStick.Vector * stickMovementForce);
        }
    }

	private void SetSelectedBox(LevelBox box)
	{
		if (box != currentBox)
		{
			if (currentBox != null) currentBox.EndSelected();

			currentBox = box;

			if (currentBox != null) currentBox.BeginSelected();
		}
	}

	public void SelectNextLevel()
	{
        UISelectionManager.Instance.Select(selectionItem);

		selectedLevelIndex++;

		// The cap at UnlockedLevel keeps the hidden box after the last unlocked level out of reach
		// of the bumpers.
		if (selectedLevelIndex > GameModel.instance.UnlockedLevel)
		{
			selectedLevelIndex = GameModel.instance.UnlockedLevel;
		}
	}

	public void SelectPrevLevel()
	{
        UISelectionManager.Instance.Select(selectionItem);

		selectedLevelIndex--;

		if (selectedLevelIndex < 0)
		{
			selectedLevelIndex = 0;
		}
	}

    public void PlayCurrentLevel()
    {
        levelSelectController.OnSelectLevel(selectedLevelIndex);
    }
}
