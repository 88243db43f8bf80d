// Plain stand-in for the engine's UI event system; with no UI layout here a raycast finds nothing,
// so that the game's scripts build and run without the engine.
using System.Collections.Generic;

namespace UnityEngine.EventSystems
{
    public class UIBehaviour : MonoBehaviour
    {
    }

    public class EventSystem : UIBehaviour
    {
        static EventSystem detached;

        // The first enabled event system of the scene, else one kept outside the scene.
        public static EventSystem current
        {
            get
            {
                foreach (EventSystem e in FindObjectsOfType<EventSystem>())
                {
                    if (e.enabled)
                    {
                        return e;
                    }
                }
                if (detached == null)
                {
                    detached = Host.BuildDetached(() => new GameObject("EventSystem")).AddComponent<EventSystem>();
                }
                return detached;
            }
        }

        // Nothing is laid out, so no UI element is ever under a point.
        public void RaycastAll(PointerEventData eventData, List<RaycastResult> raycastResults)
        {
            raycastResults.Clear();
        }
    }

    public class BaseEventData
    {
        internal readonly EventSystem system;

        public BaseEventData(EventSystem eventSystem)
        {
            system = eventSystem;
        }
    }

    public class PointerEventData : BaseEventData
    {
        public PointerEventData(EventSystem eventSystem) : base(eventSystem)
        {
        }

        public Vector2 position { get; set; }
    }

    public struct RaycastResult
    {
        public GameObject gameObject { get; set; }
    }

    public interface IEventSystemHandler
    {
    }

    public interface IPointerClickHandler : IEventSystemHandler
    {
        void OnPointerClick(PointerEventData eventData);
    }
}
