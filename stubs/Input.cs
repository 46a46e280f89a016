// Stand-in for Unity's legacy input class (UnityEngine.Input) and KeyCode, read from the Input System devices that InputFeed sets.
using System;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine
{
    public enum KeyCode
    {
        None = 0,
        Backspace = 8,
        Tab = 9,
        Return = 13,
        Escape = 27,
        Space = 32,
        Alpha0 = 48,
        Alpha1 = 49,
        Alpha2 = 50,
        Alpha3 = 51,
        Alpha4 = 52,
        Alpha5 = 53,
        Alpha6 = 54,
        Alpha7 = 55,
        Alpha8 = 56,
        Alpha9 = 57,
        A = 97,
        B = 98,
        C = 99,
        D = 100,
        E = 101,
        F = 102,
        G = 103,
        H = 104,
        I = 105,
        J = 106,
        K = 107,
        L = 108,
        M = 109,
        N = 110,
        O = 111,
        P = 112,
        Q = 113,
        R = 114,
        S = 115,
        T = 116,
        U = 117,
        V = 118,
        W = 119,
        X = 120,
        Y = 121,
        Z = 122,
        UpArrow = 273,
        DownArrow = 274,
        RightArrow = 275,
        LeftArrow = 276,
        RightShift = 303,
        LeftShift = 304,
        RightControl = 305,
        LeftControl = 306,
        RightAlt = 307,
        LeftAlt = 308,
        Mouse0 = 323,
        Mouse1 = 324,
    }

    public static class Input
    {
        /// <summary>Mouse position in screen pixels, z = 0.</summary>
        public static Vector3 mousePosition
        {
            get
            {
                Vector2 p = Mouse.current.position.ReadValue();
                return new Vector3(p.x, p.y, 0f);
            }
        }

        public static bool GetKey(KeyCode key) => Control(key)?.isPressed ?? false;

        public static bool GetKeyDown(KeyCode key) => Control(key)?.wasPressedThisFrame ?? false;

        /// <summary>0 left, 1 right; other buttons are never pressed here.</summary>
        public static bool GetMouseButtonDown(int button) => MouseButton(button)?.wasPressedThisFrame ?? false;

        /// <summary>
        /// "Mouse X"/"Mouse Y": this frame's mouse movement times 0.1. "Horizontal"/"Vertical":
        /// -1, 0 or 1 from A/D/arrows (W/S/arrows), else the gamepad left stick. Other names throw.
        /// </summary>
        public static float GetAxis(string axisName)
        {
            switch (axisName)
            {
                case "Mouse X":
                    return Mouse.current.delta.ReadValue().x * 0.1f;
                case "Mouse Y":
                    return Mouse.current.delta.ReadValue().y * 0.1f;
                case "Horizontal":
                    return KeyAxis(Keyboard.current.aKey, Keyboard.current.leftArrowKey, Keyboard.current.dKey, Keyboard.current.rightArrowKey, Gamepad.current?.leftStick.ReadValue().x ?? 0f);
                case "Vertical":
                    return KeyAxis(Keyboard.current.sKey, Keyboard.current.downArrowKey, Keyboard.current.wKey, Keyboard.current.upArrowKey, Gamepad.current?.leftStick.ReadValue().y ?? 0f);
                default:
                    throw new ArgumentException("Input Axis " + axisName + " is not setup.");
            }
        }

        private static float KeyAxis(ButtonControl negative, ButtonControl negativeAlt, ButtonControl positive, ButtonControl positiveAlt, float stick)
        {
            float keys = 0f;
            if (negative.isPressed || negativeAlt.isPressed)
            {
                keys -= 1f;
            }
            if (positive.isPressed || positiveAlt.isPressed)
            {
                keys += 1f;
            }
            return keys != 0f ? keys : stick;
        }

        private static ButtonControl MouseButton(int button)
        {
            switch (button)
            {
                case 0:
                    return Mouse.current.leftButton;
                case 1:
                    return Mouse.current.rightButton;
                default:
                    return null;
            }
        }

        private static ButtonControl Control(KeyCode key)
        {
            if (key >= KeyCode.A && key <= KeyCode.Z)
            {
                return Keyboard.current.FindButton(((char)key).ToString());
            }
            if (key >= KeyCode.Alpha0 && key <= KeyCode.Alpha9)
            {
                return Keyboard.current.FindButton("digit" + (char)key);
            }
            switch (key)
            {
                case KeyCode.Backspace: return Keyboard.current.backspaceKey;
                case KeyCode.Tab: return Keyboard.current.tabKey;
                case KeyCode.Return: return Keyboard.current.enterKey;
                case KeyCode.Escape: return Keyboard.current.escapeKey;
                case KeyCode.Space: return Keyboard.current.spaceKey;
                case KeyCode.UpArrow: return Keyboard.current.upArrowKey;
                case KeyCode.DownArrow: return Keyboard.current.downArrowKey;
                case KeyCode.RightArrow: return Keyboard.current.rightArrowKey;
                case KeyCode.LeftArrow: return Keyboard.current.leftArrowKey;
                case KeyCode.RightShift: return Keyboard.current.rightShiftKey;
                case KeyCode.LeftShift: return Keyboard.current.leftShiftKey;
                case KeyCode.RightControl: return Keyboard.current.rightCtrlKey;
                case KeyCode.LeftControl: return Keyboard.current.leftCtrlKey;
                case KeyCode.RightAlt: return Keyboard.current.rightAltKey;
                case KeyCode.LeftAlt: return Keyboard.current.leftAltKey;
                case KeyCode.Mouse0: return Mouse.current.leftButton;
                case KeyCode.Mouse1: return Mouse.current.rightButton;
                default: return null;
            }
        }
    }
}
