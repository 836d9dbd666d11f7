// Stand-in for UnityEngine.UI's Selectable, Button, Toggle and ToggleGroup (engine): pointer methods, onClick, isOn,
// and one toggle on at a time in a group.
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        public bool interactable { get; set; } = true;

        // Active in the hierarchy, enabled and interactable.
        protected bool IsPressable() => enabled && gameObject.activeInHierarchy && interactable;

        // The engine registers the selectable for navigation and sets its visual state here; the stand-in has
        // neither.
        protected virtual void OnEnable()
        {
        }

        public virtual void OnPointerDown(PointerEventData eventData)
        {
        }

        public virtual void OnPointerUp(PointerEventData eventData)
        {
        }

        public virtual void OnPointerEnter(PointerEventData eventData)
        {
        }

        public virtual void OnPointerExit(PointerEventData eventData)
        {
        }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            if (IsPressable())
            {
                onClick.Invoke();
            }
        }
    }

    public class Toggle : Selectable, IPointerClickHandler
    {
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        public ToggleEvent onValueChanged = new ToggleEvent();

        private bool m_IsOn;

        public ToggleGroup group;

        // Setting a new value turns the others of its group off when it is on, then calls onValueChanged.
        public bool isOn
        {
            get => m_IsOn;
            set
            {
                if (m_IsOn == value)
                {
                    return;
                }
                m_IsOn = value;
                if (value && group != null)
                {
                    group.TurnOthersOff(this);
                }
                onValueChanged.Invoke(value);
            }
        }

        public virtual void OnPointerClick(PointerEventData eventData)
        {
            // The one toggle on in a group stays on.
            if (IsPressable() && !(isOn && group != null))
            {
                isOn = !isOn;
            }
        }
    }

    public class ToggleGroup : UIBehaviour
    {
        // The group's toggles are those below it that name it.
        internal void TurnOthersOff(Toggle on)
        {
            foreach (Toggle toggle in GetComponentsInChildren<Toggle>(true))
            {
                if (toggle != on && toggle.group == this)
                {
                    toggle.isOn = false;
                }
            }
        }
    }
}
