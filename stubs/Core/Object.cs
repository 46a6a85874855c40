// Stand-in for the Unity engine, written for this project: Object (fake null, Instantiate cloning whole hierarchies with references remapped, Destroy, DontDestroyOnLoad).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class MissingReferenceException : Exception
    {
        public MissingReferenceException(string message) : base(message) { }
    }

    public class Object
    {
        static int nextId;
        int id = ++nextId;
        string objName = "";
        /// <summary>Set when the object is really destroyed (end of frame): from then on it equals null.</summary>
        internal bool destroyed;

        public virtual string name { get => objName; set => objName = value; }

        internal void Check()
        {
            if (destroyed)
                throw new MissingReferenceException("The object of type '" + GetType().Name + "' has been destroyed but you are still trying to access it.");
        }

        static bool IsNull(Object o) => (object)o == null || o.destroyed;
        public static implicit operator bool(Object o) => !IsNull(o);
        public static bool operator ==(Object x, Object y)
        {
            if ((object)x == null || (object)y == null) return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }
        public static bool operator !=(Object x, Object y) => !(x == y);
        public override bool Equals(object other) => other is Object o ? this == o : other == null && destroyed;
        public override int GetHashCode() => id;
        public override string ToString() => destroyed ? "null" : name + " (" + GetType().FullName + ")";

        // ---- Instantiate ----
        public static T Instantiate<T>(T original) where T : Object => (T)Instantiate((Object)original);
        public static T Instantiate<T>(T original, Transform parent) where T : Object => (T)Instantiate((Object)original, parent);
        public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object => (T)Instantiate((Object)original, parent, worldPositionStays);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)Instantiate((Object)original, position, rotation);
        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object => (T)Instantiate((Object)original, position, rotation, parent);

        public static Object Instantiate(Object original) => Clone(original, null, 0, default, default);
        public static Object Instantiate(Object original, Transform parent) => Instantiate(original, parent, false);
        public static Object Instantiate(Object original, Transform parent, bool instantiateInWorldSpace) => Clone(original, parent, instantiateInWorldSpace ? 0 : 1, default, default);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation) => Clone(original, null, 2, position, rotation);
        public static Object Instantiate(Object original, Vector3 position, Quaternion rotation, Transform parent) => Clone(original, parent, 2, position, rotation);

        /// <summary>place: 0 = at the original's world pose, 1 = original's local pose under parent, 2 = at pos/rot.</summary>
        static Object Clone(Object original, Transform parent, int place, Vector3 pos, Quaternion rot)
        {
            if (IsNull(original)) throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject src = original as GameObject ?? (original as Component)?.go;
            if (src == null)
            {
                // Copies shallowly: arrays, lists and other referenced objects stay shared with
                // the original, whereas Unity's Instantiate copies the serialized data into new
                // containers.
                var copy = (Object)original.MemberwiseClone();
                copy.id = ++nextId;
                copy.objName = original.objName + "(Clone)";
                return copy;
            }
            var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            GameObject root = CopyTree(src, null, map);
            root.name = src.name + "(Clone)";
            Func<object, object> remap = null;
            remap = v => Remap(v, map, remap);
            foreach (var pair in map)
                if (pair.Key is Component oc && !(oc is Transform))
                    foreach (var f in ClonedFields(oc.GetType()))
                        f.SetValue(pair.Value, remap(f.GetValue(oc)));
            foreach (var v in map.Values)
                if (v is Component c) c.OnCloned(remap);

            Transform t = root.tr, o = src.tr;
            if (parent != null) t.Reparent(parent);
            if (place == 0) { t.position = o.position; t.rotation = o.rotation; }
            else if (place == 2) { t.position = pos; t.rotation = rot; }
            Host.Wake(root);
            return map[original] as Object;
        }

        static GameObject CopyTree(GameObject src, Transform parent, Dictionary<object, object> map)
        {
            var go = new GameObject(src.name, true) { tagV = src.tagV, layer = src.layer, activeSelfV = src.activeSelfV };
            map[src] = go;
            foreach (var c in src.components)
            {
                var n = (Component)Activator.CreateInstance(c.GetType(), true);
                map[c] = n;
                go.Attach(n);
                if (n is Transform t)
                {
                    t.CopyPose((Transform)c);
                    t.parentT = parent;
                    parent?.children.Add(t);
                }
                if (n is Behaviour b) b.on = ((Behaviour)c).on;
            }
            foreach (var child in src.tr.children) CopyTree(child.go, go.tr, map);
            return go;
        }

        static object Remap(object v, Dictionary<object, object> map, Func<object, object> remap)
        {
            if (v is Object o) return map.TryGetValue(o, out var n) ? n : v;
            if (v is Array a && a.Rank == 1)
            {
                var b = (Array)a.Clone();
                if (!a.GetType().GetElementType().IsValueType)
                    for (int i = 0; i < b.Length; i++) b.SetValue(remap(a.GetValue(i)), i);
                return b;
            }
            if (v is IList list && v.GetType().IsGenericType && v.GetType().GetGenericTypeDefinition() == typeof(List<>))
            {
                var copy = (IList)Activator.CreateInstance(v.GetType());
                foreach (var e in list) copy.Add(remap(e));
                return copy;
            }
            return v;
        }

        static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

        /// <summary>Every instance field below the engine's core classes (which the clone sets up itself).</summary>
        static List<FieldInfo> ClonedFields(Type type)
        {
            if (fieldCache.TryGetValue(type, out var list)) return list;
            list = new List<FieldInfo>();
            // Every instance field is gathered, private and non-serialized ones included, so
            // clones keep runtime state that Unity's Instantiate would not carry over, since it
            // copies only serialized fields.
            for (var k = type; k != typeof(Component) && k != typeof(Behaviour) && k != typeof(MonoBehaviour) && k != typeof(Object); k = k.BaseType)
                list.AddRange(k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            return fieldCache[type] = list;
        }

        // ---- Destroy ----
        public static void Destroy(Object obj) => Destroy(obj, 0f);
        public static void Destroy(Object obj, float t)
        {
            if (IsNull(obj)) return;
            if (obj is Transform) { Debug.LogError("Can't destroy Transform component of '" + obj.name + "'. If you want to destroy the game object, please call 'Destroy' on the game object instead."); return; }
            if ((obj as GameObject ?? (obj as Component)?.go)?.isAsset == true) { Debug.LogError("Destroying assets is not permitted to avoid data loss."); return; }
            Host.pendingDestroy.Add((obj, Time.now + Math.Max(0f, t)));
        }

        /// <summary>Destroys at once: OnDisable/OnDestroy of awakened behaviours, children too, detached from the parent.</summary>
        internal static void DestroyNow(Object obj)
        {
            if (obj.destroyed) return;
            if (obj is GameObject go)
            {
                go.tr.parentT?.children.Remove(go.tr);
                go.tr.parentT = null;
                DestroyTree(go);
            }
            else if (obj is Component c)
            {
                EndComponent(c);
                c.go.components.Remove(c);
            }
            else obj.destroyed = true;
        }

        static void DestroyTree(GameObject go)
        {
            foreach (var c in go.components.ToArray()) EndComponent(c);
            foreach (var child in go.tr.children.ToArray()) DestroyTree(child.go);
            go.destroyed = true;
        }

        static void EndComponent(Component c)
        {
            if (c is MonoBehaviour b)
            {
                if (b.live) { b.live = false; Host.Call(b, "OnDisable"); }
                if (b.awoken) Host.Call(b, "OnDestroy");
            }
            if (c is MonoBehaviour m) m.StopRoutines();
            c.destroyed = true;
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.go;
            // A child, or a component on one, marks its whole root with no message, whereas Unity
            // logs a warning that DontDestroyOnLoad only works for root GameObjects.
            if (go != null) go.tr.root.go.dontDestroy = true;
        }
    }
}
