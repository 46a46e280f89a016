/*
 * Tracks every frame whether a gamepad or the keyboard and mouse was used last. That flag decides
 * whether UI selection is handed to a button, so gamepad navigation has a starting point.
 * OnSetSelectedOffGamepad, OnMenuPause and OnEndGameHUD select regardless of the flag, and
 * OnNullMenu clears the selection.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;

public class MenuManager : MonoBehaviour
{
    [Header("First Buttons")]
    [SerializeField] private GameObject pauseMenuFirstButton;
    [SerializeField] private GameObject endGameHUDFirstButton;

    [Header("Gamepad")]
    [SerializeField] private float stickDeadZone = 0.2f;
    private bool onGamepad;

    private static MenuManager instance;
    public static MenuManager Instance => instance;
    public bool OnGamepad { get => onGamepad; set => onGamepad = value; }

    private void Awake()
    {
        if (instance != null && instance != this)
        {
            Destroy(gameObject);
            return;
        }

        instance = this;
    }

    private void Update()
    {
        // The gamepad is checked first, so if both are used in one frame the gamepad wins. If
        // neither is used, the flag keeps its last value.
        if (GamepadUsed())
        {
            onGamepad = true;
        }
        else if (KeyboardOrMouseUsed())
        {
            onGamepad = false;
        }
    }

    private bool GamepadUsed()
    {
        Gamepad gamepad = Gamepad.current;
        if (gamepad == null)
        {
            return false;
        }

        // Sticks count only above the dead zone (0.2 by default), so a slight drift doesn't switch
        // to gamepad mode.
        return gamepad.buttonSouth.isPressed || gamepad.buttonEast.isPressed
            || gamepad.buttonWest.isPressed || gamepad.buttonNorth.isPressed
            || gamepad.startButton.isPressed || gamepad.selectButton.isPressed
            || gamepad.leftShoulder.isPressed || gamepad.rightShoulder.isPressed
            || gamepad.leftTrigger.isPressed || gamepad.rightTrigger.isPressed
            || gamepad.leftStick.ReadValue().magnitude > stickDeadZone
            || gamepad.rightStick.ReadValue().magnitude > stickDeadZone;
    }

    private bool KeyboardOrMouseUsed()
    {
        Keyboard keyboard = Keyboard.current;
        Mouse mouse = Mouse.current;
        // Any held key counts, but the mouse counts only on the frame a left or right click
        // starts. Moving the mouse alone does not switch back.
        return (keyboard != null && keyboard.anyKey.isPressed)
            || (mouse != null && (mouse.leftButton.wasPressedThisFrame || mouse.rightButton.wasPressedThisFrame));
    }

    /// <summary>
    /// In keyboard and mouse mode the selection is left as it is.
    /// </summary>
    public void OnSetSelected(GameObject go)
    {
        if (onGamepad)
        {
            EventSystem.current.SetSelectedGameObject(go);
        }
    }

    public void OnSetSelectedOffGamepad(GameObject go)
    {
        EventSystem.current.SetSelectedGameObject(go);
    }

    public void OnNullMenu()
    {
        EventSystem.current.SetSelectedGameObject(null);
    }

    public void OnMenuPause()
    {
        EventSystem.current.SetSelectedGameObject(pauseMenuFirstButton);
    }

    public void OnEndGameHUD()
    {
        EventSystem.current.SetSelectedGameObject(endGameHUDFirstButton);
    }

    public void OnCardSelect(GameObject card)
    {
        if (onGamepad)
        {
            EventSystem.current.SetSelectedGameObject(card);
        }
    }
}
