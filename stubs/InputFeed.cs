// Stand-in host API, not part of Unity: lets the start program and tests feed the Input System devices (UnityEngine.InputSystem) and advance their per-frame state.
using System;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem
{
    public static class InputFeed
    {
        /// <summary>
        /// Presses or releases a control by its Input System name: a keyboard key ("w", "space",
        /// "escape", "enter", "leftShift", "upArrow", "digit1", ...; "wKey" style also works), a
        /// mouse button ("leftButton", "rightButton") or a gamepad button ("buttonSouth",
        /// "buttonEast", "buttonWest", "buttonNorth", "start", "select", "leftShoulder",
        /// "rightShoulder", "leftTrigger", "rightTrigger"). A gamepad name connects a gamepad
        /// (Gamepad.current) if there is none. Names are case-insensitive. Returns false, changing
        /// nothing, for an unknown name.
        /// </summary>
        public static bool SetControl(string name, bool down)
        {
            if (string.IsNullOrEmpty(name))
            {
                return false;
            }
            if (Keyboard.current.SetButton(name, down))
            {
                return true;
            }
            if (name.EndsWith("Key", StringComparison.OrdinalIgnoreCase)
                && Keyboard.current.SetButton(name.Substring(0, name.Length - 3), down))
            {
                return true;
            }
            if (Mouse.current.SetButton(name, down))
            {
                return true;
            }
            if (Gamepad.Aliases.TryGetValue(name, out string gamepadName))
            {
                ConnectGamepad().SetButton(gamepadName, down);
                return true;
            }
            return false;
        }

        /// <summary>Moves the mouse to a screen position in pixels (origin bottom left); the move adds to Mouse.delta.</summary>
        public static void SetMousePosition(Vector2 position)
        {
            Mouse.current.MoveTo(position);
        }

        /// <summary>
        /// Sets a gamepad stick ("left"/"leftStick" or "right"/"rightStick"), connecting a gamepad
        /// if there is none. Returns false, changing nothing, for another name.
        /// </summary>
        public static bool SetStick(string leftOrRight, Vector2 value)
        {
            string name = leftOrRight ?? "";
            if (name.EndsWith("Stick", StringComparison.OrdinalIgnoreCase))
            {
                name = name.Substring(0, name.Length - 5);
            }
            StickControl stick;
            if (name.Equals("left", StringComparison.OrdinalIgnoreCase))
            {
                stick = ConnectGamepad().leftStick;
            }
            else if (name.Equals("right", StringComparison.OrdinalIgnoreCase))
            {
                stick = ConnectGamepad().rightStick;
            }
            else
            {
                return false;
            }
            stick.Set(value);
            return true;
        }

        /// <summary>
        /// Called by the frame loop at the start of each frame: presses and releases fed since the
        /// previous call become this frame's wasPressedThisFrame, and the
        /// mouse movement fed since then becomes Mouse.delta.
        /// </summary>
        public static void BeginFrame()
        {
            Keyboard.current.Latch();
            Mouse.current.Latch();
            Gamepad.current?.Latch();
        }

        /// <summary>Fresh keyboard and mouse with nothing pressed, and no gamepad.</summary>
        public static void Reset()
        {
            Keyboard.current = new Keyboard();
            Mouse.current = new Mouse();
            Gamepad.current = null;
        }

        private static Gamepad ConnectGamepad()
        {
            if (Gamepad.current == null)
            {
                Gamepad.current = new Gamepad();
            }
            return Gamepad.current;
        }
    }
}
