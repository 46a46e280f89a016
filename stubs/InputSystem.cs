// Stand-in for Unity's Input System package (UnityEngine.InputSystem): Keyboard, Mouse and Gamepad devices whose controls InputFeed sets.
using System;
using System.Collections.Generic;
using UnityEngine.InputSystem.Controls;

namespace UnityEngine.InputSystem.Controls
{
    public class ButtonControl
    {
        private bool down;
        private bool pressedSinceLatch;
        private bool pressedThisFrame;

        /// <summary>The state the host last fed, seen at once.</summary>
        public bool isPressed => down;

        /// <summary>True for the frame after a press that came since the previous frame began.</summary>
        public bool wasPressedThisFrame => pressedThisFrame;

        internal void Set(bool value)
        {
            if (value == down)
            {
                return;
            }
            down = value;
            if (value)
            {
                pressedSinceLatch = true;
            }
        }

        // A press and release between two frames still shows as pressed this frame.
        internal void Latch()
        {
            pressedThisFrame = pressedSinceLatch;
            pressedSinceLatch = false;
        }
    }

    public class KeyControl : ButtonControl
    {
    }

    public class AnyKeyControl : ButtonControl
    {
    }

    public class Vector2Control
    {
        private Vector2 current;

        public Vector2 ReadValue() => current;

        internal void Set(Vector2 value)
        {
            current = value;
        }
    }

    public class StickControl : Vector2Control
    {
    }
}

namespace UnityEngine.InputSystem
{
    public abstract class InputDevice
    {
        private readonly Dictionary<string, ButtonControl> buttons = new Dictionary<string, ButtonControl>(StringComparer.OrdinalIgnoreCase);

        protected T AddButton<T>(string controlName) where T : ButtonControl, new()
        {
            T control = new T();
            buttons[controlName] = control;
            return control;
        }

        protected ButtonControl Button(string controlName) => buttons[controlName];

        internal ButtonControl FindButton(string controlName)
        {
            return buttons.TryGetValue(controlName, out ButtonControl control) ? control : null;
        }

        internal virtual bool SetButton(string controlName, bool down)
        {
            ButtonControl control = FindButton(controlName);
            if (control == null)
            {
                return false;
            }
            control.Set(down);
            return true;
        }

        internal virtual void Latch()
        {
            foreach (ButtonControl control in buttons.Values)
            {
                control.Latch();
            }
        }
    }

    public class Keyboard : InputDevice
    {
        private static readonly string[] KeyNames =
        {
            "a", "b", "c", "d", "e", "f", "g", "h", "i", "j", "k", "l", "m",
            "n", "o", "p", "q", "r", "s", "t", "u", "v", "w", "x", "y", "z",
            "digit0", "digit1", "digit2", "digit3", "digit4", "digit5", "digit6", "digit7", "digit8", "digit9",
            "space", "enter", "escape", "tab", "backspace",
            "leftShift", "rightShift", "leftCtrl", "rightCtrl", "leftAlt", "rightAlt",
            "upArrow", "downArrow", "leftArrow", "rightArrow",
        };

        private readonly List<KeyControl> keys = new List<KeyControl>();

        /// <summary>
        /// A keyboard always exists here, whereas Unity's Keyboard.current is null when no keyboard
        /// device is present.
        /// </summary>
        public static Keyboard current { get; internal set; } = new Keyboard();

        public AnyKeyControl anyKey { get; }

        internal Keyboard()
        {
            foreach (string keyName in KeyNames)
            {
                keys.Add(AddButton<KeyControl>(keyName));
            }
            anyKey = new AnyKeyControl();
        }

        private KeyControl Key(string controlName) => (KeyControl)Button(controlName);

        public KeyControl aKey => Key("a");
        public KeyControl dKey => Key("d");
        public KeyControl eKey => Key("e");
        public KeyControl qKey => Key("q");
        public KeyControl rKey => Key("r");
        public KeyControl sKey => Key("s");
        public KeyControl wKey => Key("w");
        public KeyControl spaceKey => Key("space");
        public KeyControl enterKey => Key("enter");
        public KeyControl escapeKey => Key("escape");
        public KeyControl upArrowKey => Key("upArrow");
        public KeyControl downArrowKey => Key("downArrow");
        public KeyControl leftArrowKey => Key("leftArrow");
        public KeyControl rightArrowKey => Key("rightArrow");

        internal override bool SetButton(string controlName, bool down)
        {
            if (!base.SetButton(controlName, down))
            {
                return false;
            }
            anyKey.Set(keys.Exists(k => k.isPressed));
            return true;
        }

        internal override void Latch()
        {
            base.Latch();
            anyKey.Latch();
        }
    }

    public class Mouse : InputDevice
    {
        private Vector2 pendingDelta;

        /// <summary>
        /// A mouse always exists here, whereas Unity's Mouse.current is null when no mouse is
        /// connected.
        /// </summary>
        public static Mouse current { get; internal set; } = new Mouse();

        public ButtonControl leftButton { get; }
        public ButtonControl rightButton { get; }

        /// <summary>Screen pixels, origin at the bottom left.</summary>
        public Vector2Control position { get; } = new Vector2Control();

        /// <summary>Movement fed since the previous frame began; warping does not count.</summary>
        public Vector2Control delta { get; } = new Vector2Control();

        internal Mouse()
        {
            leftButton = AddButton<ButtonControl>("leftButton");
            rightButton = AddButton<ButtonControl>("rightButton");
        }

        public void WarpCursorPosition(Vector2 position)
        {
            this.position.Set(position);
        }

        internal void MoveTo(Vector2 position)
        {
            pendingDelta += position - this.position.ReadValue();
            this.position.Set(position);
        }

        internal override void Latch()
        {
            base.Latch();
            delta.Set(pendingDelta);
            pendingDelta = Vector2.zero;
        }
    }

    public class Gamepad : InputDevice
    {
        internal static readonly Dictionary<string, string> Aliases = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase)
        {
            { "buttonSouth", "buttonSouth" },
            { "buttonEast", "buttonEast" },
            { "buttonWest", "buttonWest" },
            { "buttonNorth", "buttonNorth" },
            { "start", "start" },
            { "startButton", "start" },
            { "select", "select" },
            { "selectButton", "select" },
            { "leftShoulder", "leftShoulder" },
            { "rightShoulder", "rightShoulder" },
            { "leftTrigger", "leftTrigger" },
            { "rightTrigger", "rightTrigger" },
        };

        /// <summary>Null until the host feeds a gamepad control.</summary>
        public static Gamepad current { get; internal set; }

        public ButtonControl buttonSouth { get; }
        public ButtonControl buttonEast { get; }
        public ButtonControl buttonWest { get; }
        public ButtonControl buttonNorth { get; }
        public ButtonControl startButton { get; }
        public ButtonControl selectButton { get; }
        public ButtonControl leftShoulder { get; }
        public ButtonControl rightShoulder { get; }
        public ButtonControl leftTrigger { get; }
        public ButtonControl rightTrigger { get; }
        public StickControl leftStick { get; } = new StickControl();
        public StickControl rightStick { get; } = new StickControl();

        internal Gamepad()
        {
            buttonSouth = AddButton<ButtonControl>("buttonSouth");
            buttonEast = AddButton<ButtonControl>("buttonEast");
            buttonWest = AddButton<ButtonControl>("buttonWest");
            buttonNorth = AddButton<ButtonControl>("buttonNorth");
            startButton = AddButton<ButtonControl>("start");
            selectButton = AddButton<ButtonControl>("select");
            leftShoulder = AddButton<ButtonControl>("leftShoulder");
            rightShoulder = AddButton<ButtonControl>("rightShoulder");
            leftTrigger = AddButton<ButtonControl>("leftTrigger");
            rightTrigger = AddButton<ButtonControl>("rightTrigger");
        }
    }
}
