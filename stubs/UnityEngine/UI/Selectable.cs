// Stand-in for UnityEngine.UI (Unity's UI): Selectable, Button, Toggle and ToggleGroup; the host taps a button with OnPointerClick (or Press) and sets a toggle's isOn. Written for this project from its callers.
using System;
using UnityEngine.Events;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class Selectable : UIBehaviour
    {
        public bool interactable { get; set; } = true;

        public bool IsInteractable() { return interactable; }

        public Image image { get; set; }
    }

    public class Button : Selectable, IPointerClickHandler
    {
        [Serializable]
        public class ButtonClickedEvent : UnityEvent
        {
        }

        public ButtonClickedEvent onClick { get; set; } = new ButtonClickedEvent();

        // Stand-in-only (private in Unity): raises onClick when the button is active and interactable.
        public void Press()
        {
            if (IsLive && IsInteractable()) onClick.Invoke();
        }

        public virtual void OnPointerClick(PointerEventData eventData) { Press(); }
    }

    public class Toggle : Selectable
    {
        [Serializable]
        public class ToggleEvent : UnityEvent<bool>
        {
        }

        bool m_IsOn;

        public ToggleEvent onValueChanged = new ToggleEvent();

        // A toggle of a group turned on turns the group's other toggles off first.
        public ToggleGroup group;

        // Setting a new value raises onValueChanged, as a tap does.
        public bool isOn
        {
            get { return m_IsOn; }
            set
            {
                if (m_IsOn == value) return;
                m_IsOn = value;
                if (value && group != null)
                {
                    foreach (Toggle other in group.gameObject.GetComponentsInChildren<Toggle>(true))
                    {
                        if (other != this && other.group == group) other.isOn = false;
                    }
                }
                onValueChanged.Invoke(value);
            }
        }
    }

    // Unity's ToggleGroup: the toggles that name it as their group are on one at a time.
    public class ToggleGroup : UIBehaviour
    {
    }
}
