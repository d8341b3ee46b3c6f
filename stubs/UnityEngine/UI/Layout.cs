// Stand-in for UnityEngine.UI (Unity's UI): ScrollRect, layout and input components as holders of their values. Written for this project from its callers.
namespace UnityEngine.UI
{
    public class ScrollRect : EventSystems.UIBehaviour
    {
        public RectTransform content { get; set; }

        public RectTransform viewport { get; set; }

        public float horizontalNormalizedPosition { get; set; }

        public Vector2 velocity { get; set; }
    }

    public class LayoutElement : EventSystems.UIBehaviour
    {
        public float minWidth { get; set; } = -1f;
    }

    public class HorizontalLayoutGroup : EventSystems.UIBehaviour
    {
        public float spacing { get; }
    }

    public class InputField : Selectable
    {
        [System.Serializable]
        public class OnChangeEvent : Events.UnityEvent<string>
        {
        }

        [System.Serializable]
        public class SubmitEvent : Events.UnityEvent<string>
        {
        }

        string m_Text = "";

        public OnChangeEvent onValueChanged = new OnChangeEvent();

        public SubmitEvent onEndEdit = new SubmitEvent();

        // As in Unity, a new text raises onValueChanged.
        public string text
        {
            get { return m_Text; }
            set
            {
                if (m_Text == value) return;
                m_Text = value ?? "";
                onValueChanged.Invoke(m_Text);
            }
        }

        // Focus opens the device keyboard in Unity; there is no keyboard here.
        public void Select() { }

        public void ActivateInputField() { }

        // As in Unity, ending the edit (the keyboard's Done) raises onEndEdit.
        public void DeactivateInputField() { onEndEdit.Invoke(m_Text); }
    }
}
