// Stand-in for UnityEngine.EventSystems (Unity's engine API): the pointer handler interfaces and PointerEventData; the host calls the handlers with a PointerEventData it makes. Written for this project from its callers.
namespace UnityEngine.EventSystems
{
    public class PointerEventData
    {
        public Vector2 delta { get; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }

    public interface IPointerDownHandler : IEventSystemHandler
    {
        void OnPointerDown(PointerEventData eventData);
    }

    public interface IDragHandler : IEventSystemHandler
    {
        void OnDrag(PointerEventData eventData);
    }

    public class UIBehaviour : MonoBehaviour
    {
    }
}
