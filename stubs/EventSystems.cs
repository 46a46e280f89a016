// Stand-in for Unity's UI event system (UnityEngine.EventSystems): the current EventSystem, selection, event data and handler interfaces,
// and what the default UI input module does each frame: Submit presses the selected button, Navigate moves the selection.
using System.Collections.Generic;
using System.Linq;
using UnityEngine.InputSystem;
using UnityEngine.UI;

namespace UnityEngine.EventSystems
{
    public interface IEventSystemHandler
    {
    }

    public interface IPointerEnterHandler : IEventSystemHandler
    {
        void OnPointerEnter(PointerEventData eventData);
    }

    public interface IPointerExitHandler : IEventSystemHandler
    {
        void OnPointerExit(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface ISelectHandler : IEventSystemHandler
    {
        void OnSelect(BaseEventData eventData);
    }

    public interface IDeselectHandler : IEventSystemHandler
    {
        void OnDeselect(BaseEventData eventData);
    }

    public class BaseEventData
    {
        public BaseEventData(EventSystem eventSystem)
        {
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }
    }

    public class EventSystem : MonoBehaviour
    {
        private const float StickDeadZone = 0.5f;
        private GameObject selected;
        private bool selecting;
        private bool stickPushed;

        public static EventSystem current { get; set; }

        public GameObject currentSelectedGameObject => selected;

        private void OnEnable()
        {
            if (current == null)
            {
                current = this;
            }
        }

        private void OnDisable()
        {
            if (ReferenceEquals(current, this))
            {
                current = null;
            }
        }

        /// <summary>
        /// Navigate (arrow keys, or the left stick past its dead zone, one step a push) selects the previous (up, left) or
        /// next (down, right) active, interactable Selectable in scene order; Submit (enter, gamepad south) clicks the
        /// selected Button when it is active and interactable.
        /// </summary>
        private void Update()
        {
            Keyboard keyboard = Keyboard.current;
            Gamepad gamepad = Gamepad.current;
            int step = keyboard.upArrowKey.wasPressedThisFrame || keyboard.leftArrowKey.wasPressedThisFrame ? -1
                : keyboard.downArrowKey.wasPressedThisFrame || keyboard.rightArrowKey.wasPressedThisFrame ? 1 : 0;
            Vector2 stick = gamepad == null ? Vector2.zero : gamepad.leftStick.ReadValue();
            bool pushed = stick.magnitude > StickDeadZone;
            if (pushed && !stickPushed)
            {
                step = Mathf.Abs(stick.x) > Mathf.Abs(stick.y) ? (stick.x < 0 ? -1 : 1) : (stick.y > 0 ? -1 : 1);
            }
            stickPushed = pushed;
            if (step != 0)
            {
                List<Selectable> order = PlayerLoop.AllGameObjects().Where(g => g.activeInHierarchy)
                    .SelectMany(g => g.GetComponents<Selectable>()).Where(s => s.interactable && s.enabled).ToList();
                int at = order.FindIndex(s => s.gameObject == selected);
                if (at >= 0 && at + step >= 0 && at + step < order.Count)
                {
                    SetSelectedGameObject(order[at + step].gameObject);
                }
            }
            if (keyboard.enterKey.wasPressedThisFrame || (gamepad != null && gamepad.buttonSouth.wasPressedThisFrame))
            {
                Button button = selected == null ? null : selected.GetComponent<Button>();
                if (button != null && button.interactable && button.isActiveAndEnabled)
                {
                    button.onClick.Invoke();
                }
            }
        }

        /// <summary>
        /// Moves the selection: the old object's enabled IDeselectHandler components get OnDeselect,
        /// then the new object's enabled ISelectHandler components get OnSelect. Selecting the
        /// object already selected, or selecting from inside a handler, does nothing.
        /// </summary>
        public void SetSelectedGameObject(GameObject selected)
        {
            if (selecting || ReferenceEquals(selected, this.selected))
            {
                return;
            }
            selecting = true;
            try
            {
                BaseEventData data = new BaseEventData(this);
                GameObject old = this.selected;
                if (old != null)
                {
                    foreach (IDeselectHandler handler in old.GetComponents<IDeselectHandler>())
                    {
                        if (IsLive(handler))
                        {
                            handler.OnDeselect(data);
                        }
                    }
                }
                this.selected = selected;
                if (selected != null)
                {
                    foreach (ISelectHandler handler in selected.GetComponents<ISelectHandler>())
                    {
                        if (IsLive(handler))
                        {
                            handler.OnSelect(data);
                        }
                    }
                }
            }
            finally
            {
                selecting = false;
            }
        }

        // Only enabled behaviours on active objects receive events.
        private static bool IsLive(object handler)
        {
            return !(handler is Behaviour behaviour) || behaviour.isActiveAndEnabled;
        }
    }
}
