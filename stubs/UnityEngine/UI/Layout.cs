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
        public float spacing { get; set; }
    }

    public class InputField : Selectable
    {
        public string text { get; set; } = "";

        // Focus opens the device keyboard in Unity; here it is only the state.
        public bool isFocused { get; private set; }

        public void Select() { isFocused = true; }

        public void ActivateInputField() { isFocused = true; }
    }
}
