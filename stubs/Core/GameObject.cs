// Stand-in for the Unity engine, written for this project: GameObject (components, activation, tags, lookups, SendMessage/BroadcastMessage, Find).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal readonly List<Component> components = new List<Component>();
        internal Transform tr;
        internal bool activeSelfV = true, isAsset, dontDestroy;
        internal string tagV = "Untagged";

        public GameObject() : this("New Game Object") { }
        public GameObject(string name) : this(name, true) { Attach(new Transform()); }
        public GameObject(string name, params Type[] components) : this(name)
        {
            foreach (var t in components) AddComponent(t);
        }
        /// <summary>A GameObject without any component yet (cloning).</summary>
        internal GameObject(string name, bool bare) { this.name = name; Host.objects.Add(this); }

        public Transform transform { get { Check(); return tr; } }
        public GameObject gameObject => this;
        public int layer { get; set; }
        /// <summary>
        /// Any string can be set as a tag here; Unity throws when the tag is not defined in the
        /// project's tag list.
        /// </summary>
        public string tag { get { Check(); return tagV; } set { Check(); tagV = value; } }
        public bool CompareTag(string tag) { Check(); return tagV == tag; }
        public bool activeSelf => activeSelfV;
        public bool activeInHierarchy => activeSelfV && (tr.parentT == null || tr.parentT.go.activeInHierarchy);

        public void SetActive(bool value)
        {
            Check();
            if (activeSelfV == value) return;
            bool was = activeInHierarchy;
            activeSelfV = value;
            if (was == activeInHierarchy) return;
            if (value) Host.Wake(this); else Host.Sleep(this);
        }

        internal Component Attach(Component c)
        {
            c.go = this;
            components.Add(c);
            if (c is Transform t) tr = t;
            if (c is MonoBehaviour b) Host.behaviours.Add(b);
            return c;
        }

        // ---- components ----
        public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));

        public Component AddComponent(Type componentType)
        {
            Check();
            if (componentType == typeof(RectTransform)) return tr as RectTransform ?? RectTransform.Replace(tr);
            if (typeof(Transform).IsAssignableFrom(componentType)) return tr;
            var c = Attach((Component)Activator.CreateInstance(componentType, true));
            if (c is MonoBehaviour b) Host.WakeOne(b);
            return c;
        }

        public T GetComponent<T>() { Check(); foreach (var c in components) if (c is T t && !c.destroyed) return t; return default; }
        public Component GetComponent(Type type) { Check(); foreach (var c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c; return null; }
        /// <summary>All components of this object, in the order they were added (the Transform first).</summary>
        public T[] GetComponents<T>() { Check(); var l = new List<T>(); foreach (var c in components) if (c is T t && !c.destroyed) l.Add(t); return l.ToArray(); }

        public T GetComponentInChildren<T>(bool includeInactive = false)
        {
            var all = GetComponentsInChildren<T>(includeInactive);
            return all.Length > 0 ? all[0] : default;
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive = false)
        {
            Check();
            var l = new List<T>();
            Collect(this, includeInactive, true, l);
            return l.ToArray();
        }

        static void Collect<T>(GameObject g, bool inactive, bool top, List<T> l)
        {
            if (!inactive && !(top ? g.activeInHierarchy : g.activeSelfV)) return;
            foreach (var c in g.components) if (c is T t && !c.destroyed) l.Add(t);
            foreach (var child in g.tr.children) Collect(child.go, inactive, false, l);
        }

        // ---- messages ----
        public void SendMessage(string methodName, object value = null)
        {
            Check();
            Host.Message(activeInHierarchy ? GetComponents<MonoBehaviour>() : new MonoBehaviour[0], methodName, value);
        }

        public void BroadcastMessage(string methodName, object parameter = null)
        {
            Check();
            Host.Message(GetComponentsInChildren<MonoBehaviour>(), methodName, parameter);
        }

        /// <summary>Calls method on every enabled MonoBehaviour of this active scene object that has it; silent when none (triggers, pointer handlers).</summary>
        internal void Notify(string method, object arg)
        {
            if (destroyed || isAsset || !activeInHierarchy) return;
            foreach (var c in components.ToArray())
                if (c is MonoBehaviour b && b.on && !b.destroyed)
                {
                    var ms = Host.Methods(b.GetType(), method);
                    if (ms.Length > 0) Host.Deliver(b, ms, arg, method);
                }
        }

        // ---- Find ----
        /// <summary>An active scene object by name, or by path "A/B/C" (a leading '/' makes A a root).</summary>
        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (var g in Host.objects)
            {
                if (g.destroyed || g.isAsset || g.name != parts[parts.Length - 1] || !g.activeInHierarchy) continue;
                Transform t = g.tr;
                int i = parts.Length - 2;
                for (; i >= 0 && t.parentT != null && t.parentT.go.name == parts[i]; i--) t = t.parentT;
                if (i < 0 && (!name.StartsWith("/") || t.parentT == null)) return g;
            }
            return null;
        }
    }
}
