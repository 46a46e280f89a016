/*
 * Moves the mouse cursor with the gamepad's right stick, warping it each frame from its current
 * position so that mouse-driven UI can be used with a controller.
 */
using UnityEngine;
using UnityEngine.InputSystem;

public class GamepadCursor : MonoBehaviour
{
    [Tooltip("Higher numbers for more mouse movement on joystick press.Warning: diagonal movement lost at lower sensitivity (<1000)")]
    public Vector2 sensitivity = new Vector2(1500, 1500);

    [Tooltip("Counteract tendency for cursor to move more easily in some directions")]
    public Vector2 bias = new Vector2(0, -1);

    private Vector2 rightStick;
    private Vector2 mousePosition;
    private Vector2 warpPosition;
    private Vector2 overflow;

    void Update()
    {
        if (Gamepad.current == null)
        {
            return;
        }

        rightStick = Gamepad.current.rightStick.ReadValue();

        // Stick input below 0.1 magnitude counts as rest, so the cursor, the bias and the carried
        // fraction are all left untouched.
        if (rightStick.magnitude < 0.1f)
        {
            return;
        }

        mousePosition = new Vector2(Input.mousePosition.x, Input.mousePosition.y);
        // Example: sensitivity 1500, stick (1, 0) and a 0.016 s frame move the cursor 24 pixels
        // right, plus the default bias of one pixel down on each frame the stick is held.
        warpPosition = mousePosition + bias + overflow + sensitivity * Time.deltaTime * rightStick;

        warpPosition = new Vector2(Mathf.Clamp(warpPosition.x, 0, Screen.width), Mathf.Clamp(warpPosition.y, 0, Screen.height));

        // After clamping, the position is never negative, so this keeps its fractional part (0 to
        // 1) and adds it to next frame's target.
        overflow = new Vector2(warpPosition.x % 1, warpPosition.y % 1);

        Mouse.current.WarpCursorPosition(warpPosition);
    }
}
