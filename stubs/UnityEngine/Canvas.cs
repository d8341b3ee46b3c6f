// Stand-in for UnityEngine (Unity's engine API): Canvas and CanvasGroup as holders of their values. Written for this project from its callers.
namespace UnityEngine
{
    public sealed class Canvas : Behaviour
    {
        public static void ForceUpdateCanvases() { }
    }

    public sealed class CanvasGroup : Behaviour
    {
        public float alpha { get; set; } = 1f;

        public bool interactable { get; set; } = true;
    }
}
