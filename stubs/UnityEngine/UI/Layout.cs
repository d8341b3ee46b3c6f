// Stand-in for UnityEngine.UI (Unity's UI): ScrollRect, layout and input components as holders of their values. Written for this project from its callers.
namespace UnityEngine.UI
{
    public class ScrollRect : EventSystems.UIBehaviour
    {
        public RectTransform content { get; }

        public RectTransform viewport { get; }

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
        public string text { get; set; } = "";

        // Focus opens the device keyboard in Unity; there is no keyboard here.
        public void Select() { }

        public void ActivateInputField() { }
    }
}
