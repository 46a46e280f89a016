// Stand-in for Unity's UI event system (UnityEngine.EventSystems): the current EventSystem, selection, event data and handler interfaces.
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
        private GameObject selected;
        private bool selecting;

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
