// Stand-in for the Unity engine, written for this project: UnityEngine.Events (UnityAction, UnityEvent) and
// UnityEngine.EventSystems (UIBehaviour, the pointer event data and the pointer/drag handler interfaces).
// Scene builders wire a button as a scene file would with onClick.AddPersistentListener(method): RemoveAllListeners
// (which removes only the listeners added at run time, as in Unity) leaves that wiring in place.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine.Events
{
    public delegate void UnityAction();

    public abstract class UnityEventBase
    {
        internal List<UnityAction> persistent = new List<UnityAction>(), runtime = new List<UnityAction>();

        public void RemoveAllListeners() => runtime.Clear();

        // For a component's OnCloned: the clone's own event, with the persistent listeners (a listener bound to an
        // object inside the cloned hierarchy is bound to its counterpart); run-time listeners are not serialized, so
        // Unity's clones do not have them either.
        internal T CloneFor<T>(System.Func<object, object> remap) where T : UnityEventBase, new()
        {
            var copy = new T();
            foreach (var call in persistent)
                copy.persistent.Add(call.Target is Object o && remap(o) != (object)o
                    ? (UnityAction)System.Delegate.CreateDelegate(typeof(UnityAction), remap(o), call.Method) : call);
            return copy;
        }
    }

    public class UnityEvent : UnityEventBase
    {
        public void AddListener(UnityAction call) => runtime.Add(call);
        // For scene builders: a listener as a scene file stores it (see the top of this file).
        public void AddPersistentListener(UnityAction call) => persistent.Add(call);

        // Persistent listeners first, then run-time ones; each runs under Host.Guard, so one that throws is logged and
        // the rest still run.
        public void Invoke()
        {
            foreach (var call in persistent.Concat(runtime).ToArray()) Host.Guard(() => call());
        }
    }
}

namespace UnityEngine.EventSystems
{
    public abstract class UIBehaviour : MonoBehaviour { }

    public abstract class AbstractEventData { }

    public class BaseEventData : AbstractEventData { }

    public class PointerEventData : BaseEventData
    {
        public Vector2 position { get; set; }
    }

    public interface IEventSystemHandler { }
    public interface IPointerDownHandler : IEventSystemHandler { void OnPointerDown(PointerEventData eventData); }
    public interface IPointerUpHandler : IEventSystemHandler { void OnPointerUp(PointerEventData eventData); }
    public interface IPointerClickHandler : IEventSystemHandler { void OnPointerClick(PointerEventData eventData); }
    public interface IBeginDragHandler : IEventSystemHandler { void OnBeginDrag(PointerEventData eventData); }
    public interface IDragHandler : IEventSystemHandler { void OnDrag(PointerEventData eventData); }
    public interface IEndDragHandler : IEventSystemHandler { void OnEndDrag(PointerEventData eventData); }
}
