// Stand-in for Unity's legacy input class (UnityEngine.Input) and KeyCode, read from the Input System devices that InputFeed sets.
using System;
using UnityEngine.InputSystem;

namespace UnityEngine
{
    public enum KeyCode
    {
        Space = 32
    }

    public static class Input
    {
        /// <summary>Mouse position in screen pixels, z = 0.</summary>
        public static Vector3 mousePosition => Mouse.current.position.ReadValue();

        public static bool GetKeyDown(KeyCode key) => Keyboard.current.FindButton(key.ToString().ToLowerInvariant()).wasPressedThisFrame;

        /// <summary>0 left, 1 right.</summary>
        public static bool GetMouseButtonDown(int button) => (button == 0 ? Mouse.current.leftButton : Mouse.current.rightButton).wasPressedThisFrame;

        /// <summary>"Mouse X"/"Mouse Y": this frame's mouse movement times 0.1; other names throw.</summary>
        public static float GetAxis(string axisName)
        {
            Vector2 delta = Mouse.current.delta.ReadValue();
            switch (axisName)
            {
                case "Mouse X":
                    return delta.x * 0.1f;
                case "Mouse Y":
                    return delta.y * 0.1f;
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }
    }
}
