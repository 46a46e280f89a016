// Stand-in for TextMesh Pro (TMPro): TextMeshProUGUI text labels and TMP_Dropdown option lists.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

namespace TMPro
{
    public class TextMeshProUGUI : MonoBehaviour
    {
        public string text { get; set; } = "";
        public Color color { get; set; } = Color.white;
    }

    public class TMP_Dropdown : Selectable
    {
        [Serializable]
        public class OptionData
        {
            public string text { get; set; }

            public OptionData(string text)
            {
                this.text = text;
            }
        }

        [Serializable]
        public class DropdownEvent : UnityEvent<int>
        {
        }

        private int current;

        public RectTransform template { get; set; }
        public List<OptionData> options { get; set; } = new List<OptionData>();
        public DropdownEvent onValueChanged { get; set; } = new DropdownEvent();

        /// <summary>
        /// Clamped to the option indices. With no options the value stays as it is. onValueChanged
        /// fires only when the stored value changes.
        /// </summary>
        public int value
        {
            get => current;
            set
            {
                if (options.Count == 0)
                {
                    return;
                }
                int clamped = Mathf.Clamp(value, 0, options.Count - 1);
                if (clamped == current)
                {
                    return;
                }
                current = clamped;
                RefreshShownValue();
                onValueChanged.Invoke(current);
            }
        }

        /// <summary>Removes every option and sets value back to 0 without firing onValueChanged.</summary>
        public void ClearOptions()
        {
            options.Clear();
            current = 0;
            RefreshShownValue();
        }

        public void AddOptions(List<string> options)
        {
            foreach (string option in options)
            {
                this.options.Add(new OptionData(option));
            }
            RefreshShownValue();
        }

        /// <summary>Nothing is drawn here, so there is no caption to update.</summary>
        public void RefreshShownValue()
        {
        }
    }
}
