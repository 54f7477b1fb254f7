/*
 * Polls the InControl active device each time UpdateInput is called. The left direction, rotated
 * into camera space, drives movement and the sneak button. Action1 press and release forward taps,
 * and Action4 or a right-stick flick throws a rock. A successful throw adds rockThrowStopTime to
 * movementCooldown, which blocks movement and further throws until it counts down.
 */
using UnityEngine;
using InControl;

public class PlayerControllerInput : MonoBehaviour
{
    public PlayerController playerController;
    public GameController gameController;
    /// <summary>
    /// Seconds left before movement and throwing are allowed again.
    /// </summary>
    float movementCooldown;

    public float rockThrowStopTime = 0.5f;
    public float tapStopTime = 0.2f;
    public float sneakMovementPenalty = 0.4f;
    bool rightStickThrow;

    public void Init()
    {
    }

    public void UpdateInput()
    {
        if (!enabled)
            return;

        if (movementCooldown > 0f)
        {
            movementCooldown -= Time.deltaTime; 
        }

        Vector2 direction = InputManager.ActiveDevice.Direction.Vector;
        if (direction != Vector2.zero && !playerController.isPressingTap && movementCooldown <= 0f)
        {
            // Transform the direction into world space first
            direction = gameController.gameCamera.transform.TransformDirection(direction);
            // Normalizing after the rotation gives every tilt the same full speed.
            direction = direction.normalized;

            // Move in a direction, but not if we are tapping down.
            playerController.SetMovement(direction.x, direction.y);

            // Read sneak button
            UpdateSneak(InputManager.ActiveDevice.Action3.IsPressed);
        }
        // Tap downs
        if (InputManager.ActiveDevice.Action1.WasPressed)
        {
            playerController.OnPressTap();
        }

        // Tap ups
        if (InputManager.ActiveDevice.Action1.WasReleased)
        {
            playerController.OnReleaseTap();
        }


        if (movementCooldown <= 0f)
        {
            bool throwRock = false;
            Vector2 throwDir = Vector2.zero;

            // Throw forward - L2
            if (InputManager.ActiveDevice.Action4.WasPressed)
            {
                throwRock = true;
                throwDir = new Vector2(Mathf.Cos(playerController.angle), Mathf.Sin(playerController.angle));
            }

            // Throw clockwise - L3
            Vector2 rightStick = InputManager.ActiveDevice.RightStick.Vector;
            // The stick must pass a squared magnitude of 0.8 to throw, and drop below 0.3 before
            // another throw. Holding the stick out therefore throws once.
            if (rightStick.sqrMagnitude >= 0.8f && !rightStickThrow)
            {
                throwRock = true;
                throwDir = rightStick;

                rightStickThrow = true;
            }
            else if (rightStick.sqrMagnitude < 0.3f)
            {
                rightStickThrow = false;
            }

            // The cooldown starts only when ThrowRock reports success.
            if (throwRock && playerController.ThrowRock(throwDir))
            {
                movementCooldown += rockThrowStopTime;
            }
        }
    }

    /// <summary>
    /// Sneaking sets speed to sneakMovementPenalty, otherwise 1. It is updated only while a
    /// direction is moving the player.
    /// </summary>
    public void UpdateSneak(bool val)
    {
        playerController.isSneaking = val;
        playerController.movementSpeedPenalty = playerController.isSneaking ? sneakMovementPenalty : 1f;
    }
}
