// Stand-in for Unity's UI package (UnityEngine.UI): Selectable, Button, Image, Slider and Toggle as plain state holders.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    [Serializable]
    public struct ColorBlock
    {
        public Color highlightedColor { get; set; }
        public Color selectedColor { get; set; }
    }

    public class Selectable : MonoBehaviour
    {
        public bool interactable { get; set; } = true;

        public ColorBlock colors { get; set; } = new ColorBlock
        {
            highlightedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
            selectedColor = new Color(0.96f, 0.96f, 0.96f, 1f),
        };
    }

    public class Button : Selectable
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();
    }

    /// <summary>
    /// Unlike Unity's Toggle, this one has an empty body, with no isOn or onValueChanged.
    /// </summary>
    public class Toggle : Selectable
    {
    }

    public class Slider : Selectable
    {
        [Serializable]
        public class SliderEvent : UnityEvent<float>
        {
        }

        private float current;

        public SliderEvent onValueChanged { get; set; } = new SliderEvent();

        /// <summary>Clamped to [0, 1]; onValueChanged fires when the stored value changes.</summary>
        public float value
        {
            get => current;
            set => Set(value);
        }

        private void Set(float input)
        {
            // The range is fixed at 0 to 1; Unity's Slider clamps to its minValue and maxValue
            // instead.
            float clamped = Mathf.Clamp01(input);
            if (clamped == current)
            {
                return;
            }
            current = clamped;
            onValueChanged.Invoke(current);
        }
    }

    public class Image : MonoBehaviour
    {
        private float fill = 1f;

        public Sprite sprite { get; set; }
        public Color color { get; set; } = Color.white;

        /// <summary>Clamped to [0, 1].</summary>
        public float fillAmount
        {
            get => fill;
            set => fill = Mathf.Clamp01(value);
        }
    }
}
