/*
 * Reads the Input System's current keyboard, mouse and gamepad each time it is asked and keeps no
 * state of its own. Every method checks each device for null first, so a missing device counts as
 * no input. Movement and fire use isPressed, which is true while held. The other actions use
 * wasPressedThisFrame, which is true only on the frame of the press, so they must be polled every
 * frame.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public static class InputManager
{
    /// <summary>
    /// Each key adds ±1 on its axis, so opposite keys cancel out. A diagonal gives (1, 1), whose
    /// length is about 1.41 because nothing normalizes it.
    /// </summary>
    public static Vector2 GetMovementInput()
    {
        Keyboard keyboard = Keyboard.current;
        Gamepad gamepad = Gamepad.current;
        Vector2 movement = Vector2.zero;

        if (keyboard != null)
        {
            if (keyboard.wKey.isPressed || keyboard.upArrowKey.isPressed)
            {
                movement.y += 1;
            }
            if (keyboard.sKey.isPressed || keyboard.downArrowKey.isPressed)
            {
                movement.y -= 1;
            }
            if (keyboard.dKey.isPressed || keyboard.rightArrowKey.isPressed)
            {
                movement.x += 1;
            }
            if (keyboard.aKey.isPressed || keyboard.leftArrowKey.isPressed)
            {
                movement.x -= 1;
            }
        }

        // The stick is read only when the keyboard gave zero, so the keyboard wins. Holding W and
        // S together also gives zero, and then the stick is used.
        if (movement == Vector2.zero && gamepad != null)
        {
            movement = gamepad.leftStick.ReadValue();
        }

        return movement;
    }

    public static bool GetFireInput()
    {
        Mouse mouse = Mouse.current;
        Gamepad gamepad = Gamepad.current;
        return (mouse != null && mouse.leftButton.isPressed)
            || (gamepad != null && gamepad.rightTrigger.isPressed);
    }

    /// <summary>
    /// Aim comes only from the right stick. With no gamepad the result is zero, the same as a
    /// centred stick.
    /// </summary>
    public static Vector2 GetAim()
    {
        Gamepad gamepad = Gamepad.current;
        if (gamepad == null)
        {
            return Vector2.zero;
        }
        return gamepad.rightStick.ReadValue();
    }

    /// <summary>
    /// Roll fires on Space, or on the gamepad's left trigger or east button.
    /// </summary>
    public static bool GetRollInput()
    {
        Keyboard keyboard = Keyboard.current;
        Gamepad gamepad = Gamepad.current;
        // The trigger is treated as a button here, so a single press registers on that frame only.
        return (keyboard != null && keyboard.spaceKey.wasPressedThisFrame)
            || (gamepad != null && (gamepad.leftTrigger.wasPressedThisFrame || gamepad.buttonEast.wasPressedThisFrame));
    }

    public static bool GetReloadInput()
    {
        Keyboard keyboard = Keyboard.current;
        Gamepad gamepad = Gamepad.current;
        return (keyboard != null && keyboard.rKey.wasPressedThisFrame)
            || (gamepad != null && gamepad.buttonWest.wasPressedThisFrame);
    }

    public static bool GetMenuOpenCloseInput()
    {
        Keyboard keyboard = Keyboard.current;
        Gamepad gamepad = Gamepad.current;
        return (keyboard != null && keyboard.escapeKey.wasPressedThisFrame)
            || (gamepad != null && gamepad.startButton.wasPressedThisFrame);
    }

    public static bool GetAutoShootInput()
    {
        Keyboard keyboard = Keyboard.current;
        Gamepad gamepad = Gamepad.current;
        return (keyboard != null && keyboard.qKey.wasPressedThisFrame)
            || (gamepad != null && gamepad.buttonNorth.wasPressedThisFrame);
    }

    public static bool GetActionInput()
    {
        Keyboard keyboard = Keyboard.current;
        Gamepad gamepad = Gamepad.current;
        return (keyboard != null && keyboard.eKey.wasPressedThisFrame)
            || (gamepad != null && gamepad.buttonSouth.wasPressedThisFrame);
    }
}
