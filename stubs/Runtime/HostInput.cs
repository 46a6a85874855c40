// Stand-in for the Unity engine, written for this project: the input half of Host. The host's input calls queue for
// the next Host.Step and are applied at its start (BeginFrameInput), before any Update; pointer events are delivered
// as Unity's EventSystem does: press to the first IPointerDownHandler up from the object under the pointer (or its
// click handler), release to that same object, a click (Button, Toggle) when the release is over the pressed object.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.EventSystems;

namespace UnityEngine
{
    public static partial class Host
    {
        static readonly List<Action> queued = new List<Action>();
        static PointerEventData pointer;   // the press in progress, if any
        static GameObject pressed;         // the object that took that press (Unity's pointerPress)

        // The Demo toolbar's choice for GUILayout.Toolbar (-1 = none); it is used once.
        public static int ToolbarChoice = -1;

        // Press and release on target, clicking its Button or Toggle.
        public static void Click(GameObject target) => queued.Add(() => { Press(target, false); Lift(target); });
        // Press on target; the left button stays held until Up (or Release(0)).
        public static void Down(GameObject target) => queued.Add(() => Press(target, true));
        // Release over target: the pressed object gets OnPointerUp, and a click if target is over it.
        public static void Up(GameObject target) => queued.Add(() => Lift(target));
        // Press on from, drag to to's point (begin drag, drag) and release there (end drag), all in one frame.
        public static void Drag(GameObject from, GameObject to) => queued.Add(() => DragTo(from, to));
        public static void Key(KeyCode k) => queued.Add(() => Input.keysDown.Add(k));
        public static void Mouse(float x, float y) => queued.Add(() => Input.mouse = new Vector3(x, y, 0));
        public static void Hold(int button) => queued.Add(() => Input.held[button] = Input.down[button] = true);
        public static void Release(int button) => queued.Add(() => Input.held[button] = false);
        // The middle button held for one frame while the mouse moves by (dx, dy): Mouse X/Y axes.
        public static void Pan(float dx, float dy) => queued.Add(() => { Input.frame[2] = true; Input.axisX = dx; Input.axisY = dy; });
        // One finger moving by (dx, dy) pixels for one frame, at the pointer position.
        public static void Swipe(float dx, float dy)
            => queued.Add(() => Input.touchList.Add(new Touch { phase = TouchPhase.Moved, position = Input.mouse, deltaPosition = new Vector2(dx, dy) }));

        static partial void BeginFrameInput()
        {
            var now = queued.ToArray();
            queued.Clear();
            foreach (var a in now) Guard(a);
        }

        // After Update: animators advance, particle systems on newly live objects start, then the trigger pass.
        static partial void AfterUpdate()
        {
            var colliders = new List<Collider>();
            foreach (var go in SceneObjects)
                if (go.activeInHierarchy)
                    foreach (var c in go.GetComponents<Component>())
                        if (c is Animator a && a.enabled) a.Step(Time.deltaTime);
                        else if (c is ParticleSystem ps) ps.Wake();
                        else if (c is Collider col && col.enabled) colliders.Add(col);
            Physics.TriggerPass(colliders);
        }

        static partial void EndFrameInput() => Input.ClearFrame();

        // For Host.Reset: no pending input, no press, nothing held, no overlaps remembered, sound on, no toolbar shown yet.
        internal static void ResetInput()
        {
            queued.Clear();
            pointer = null; pressed = null; ToolbarChoice = -1;
            Input.ClearFrame();
            Array.Clear(Input.held);
            Input.mouse = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
            Physics.ResetTriggers();
            AudioListener.pause = false;
            GUILayout.shown.Clear();
        }

        static GameObject Press(GameObject target, bool hold)
        {
            Vector2 p = PointOf(target);
            Input.mouse = p;
            Input.down[0] = Input.frame[0] = true;
            if (hold) Input.held[0] = true;
            pointer = new PointerEventData { position = p };
            var ev = pointer;
            var go = Under(target, p, true);
            pressed = go == null ? null : Execute<IPointerDownHandler>(go, h => h.OnPointerDown(ev), true) ?? HandlerOf<IPointerClickHandler>(go);
            return go;
        }

        static void Lift(GameObject target)
        {
            Vector2 p = PointOf(target);
            Input.mouse = p;
            Input.held[0] = false;
            var ev = pointer;
            var go = pressed;
            pointer = null; pressed = null;
            if (ev == null || go == null) return;
            ev.position = p;
            Execute<IPointerUpHandler>(go, h => h.OnPointerUp(ev), false);
            var under = Under(target, p, false);
            if (under != null && HandlerOf<IPointerClickHandler>(under) == go)
                Execute<IPointerClickHandler>(go, h => h.OnPointerClick(ev), false);
        }

        static void DragTo(GameObject from, GameObject to)
        {
            var go = Press(from, false);
            var ev = pointer;
            var dragged = go == null ? null : HandlerOf<IDragHandler>(go);
            Vector2 p = PointOf(to);
            Input.mouse = p;
            ev.position = p;
            if (dragged != null)
            {
                Execute<IBeginDragHandler>(dragged, h => h.OnBeginDrag(ev), false);
                if (pressed != dragged && pressed != null)
                {
                    Execute<IPointerUpHandler>(pressed, h => h.OnPointerUp(ev), false);
                    pressed = null;
                }
                Execute<IDragHandler>(dragged, h => h.OnDrag(ev), false);
            }
            Lift(to);
            if (dragged != null) Execute<IEndDragHandler>(dragged, h => h.OnEndDrag(ev), false);
        }

        // The screen point of an object: its rect's centre, else its world position through Camera.main.
        static Vector2 PointOf(GameObject go)
        {
            if (go == null) return Input.mouse;
            if (go.transform is RectTransform rt) return rt.ScreenCenter;
            var cam = Camera.main;
            return cam != null ? (Vector2)cam.WorldToScreenPoint(go.transform.position) : (Vector2)Input.mouse;
        }

        // The object a pointer event at p goes to: target, unless (for a press) an active ICanvasRaycastFilter object
        // over p, outside target's own branch, says the point is valid for it: then it takes the event, as a blocking
        // mask does. The topmost (last made) such object is asked first.
        static GameObject Under(GameObject target, Vector2 p, bool press)
        {
            if (target == null || !target.activeInHierarchy)
            {
                if (press) Debug.LogWarning("pointer: " + (target == null ? "no object" : PathOf(target) + " is inactive"));
                return null;
            }
            if (!press) return target;
            foreach (var go in Enumerable.Reverse(SceneObjects.ToList()))
            {
                if (go == null || !go.activeInHierarchy || !(go.transform is RectTransform rt) || !rt.ContainsScreenPoint(p)) continue;
                bool inside = false;
                for (var t = target.transform; t != null && !inside; t = t.parent) inside = t.gameObject == go;
                if (inside) continue;
                foreach (var f in go.GetComponents<ICanvasRaycastFilter>())
                    if (f.IsRaycastLocationValid(p, Camera.main)) return go;
            }
            return target;
        }

        // Handlers of T on one object: its components implementing T, Behaviours only when enabled (as Unity's
        // ExecuteEvents does).
        static List<T> Handlers<T>(GameObject go) where T : class
            => go == null || !go.activeInHierarchy ? new List<T>()
                : go.GetComponents<T>().Where(h => !(h is Behaviour b) || b.enabled).ToList();

        static GameObject HandlerOf<T>(GameObject go) where T : class
        {
            for (var t = go.transform; t != null; t = t.parent)
                if (Handlers<T>(t.gameObject).Count > 0) return t.gameObject;
            return null;
        }

        // Calls the handlers of T on go (or, upward, on the first object from go up that has any); returns that object.
        static GameObject Execute<T>(GameObject go, Action<T> call, bool upward) where T : class
        {
            var at = upward ? HandlerOf<T>(go) : go;
            var hs = Handlers<T>(at);
            foreach (var h in hs) Guard(() => call(h));
            return hs.Count > 0 ? at : null;
        }
    }
}
