using UnityEngine;
using InControl;

// Emulates the previous PlayerController code - controls the player with single finger moves,
// and supports tap up/down/hold actions
public class PlayerTouchInput : MonoBehaviour
{
    public PlayerController playerController;
    public GameController gameController;
    public tk2dUIItem tapTrigger;
    bool isPressing;
    float touchDownTime;
    [Tooltip("How long the tap needs to be before sneaking turns into walking. In seconds")]
    public float sneakTimeThreshold = 0.5f;

    void OnEnable()
    {
        tapTrigger.OnDown += playerController.OnPressTap;
        tapTrigger.OnUp += playerController.OnTapUp;
        tapTrigger.OnClick += playerController.OnReleaseTap;
    }

    void OnDisable()
    {
        tapTrigger.OnDown -= playerController.OnPressTap;
        tapTrigger.OnUp -= playerController.OnTapUp;
        tapTrigger.OnClick -= playerController.OnReleaseTap;
    }

    public void Init()
    {
    }

    public void UpdateInput()
    {
        if (!enabled)
            return;
        

        if (Input.GetMouseButtonDown(0))
        {
            OnBeginPress();
        }

        if (Input.GetMouseButton(0) && isPressing)
        {
            var worldTouchPos = gameController.gameCamera.ScreenToWorldPoint(Input.mousePosition);
            OnPressDown(worldTouchPos);
        }
        if (Input.GetMouseButtonUp(0) && isPressing)
        {
            OnEndPress();
        }

    }

    public void OnBeginPress()
    {
        isPressing = true;
        touchDownTime = Time.time;
    }

    public void OnPressDown(Vector3 worldTouchPos)
    {

        // A press counts as sneaking only for the first sneakTimeThreshold seconds; holding longer
        // turns it into walking.
        playerController.isSneaking = Time.time - touchDownTime < sneakTimeThreshold;

        // It doesn't make sense to check if we're IN the player's bounding box, because we'd have to hold until
        // our finger slipped out of the box. Instead, let's just let them set the direction of movement anywhere, with the circle controlling the magnitude
        
        if (!playerController.isPressingTap && !playerController.isThrowing) // don't move if you're tapping down or throwing though!
        {
            Vector2 touchVector = worldTouchPos;
            // Direction is taken from this object's position to the touch point, normalised, so
            // how far away the touch is does not change the speed.
            Vector2 direction = (touchVector - (Vector2) transform.position).normalized;
            playerController.SetMovement(direction.x, direction.y);
            playerController.isMoving = true;
        }
    }

    public void OnEndPress()
    {
        isPressing = false;

        // If sneaking, make some footstep sounds
        if (playerController.isSneaking)
        {
            // Shorter sneak taps add more footstep distance: a tap released at once adds 0.1, one
            // of 0.15 s adds 0.05, and one of 0.3 s or longer adds nothing.
            playerController.footstepDistanceAccumulator += (1f - Mathf.Clamp01((Time.time - touchDownTime) / 0.3f)) * 0.1f;
        }
    }
}
