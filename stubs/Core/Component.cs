// Stand-in for the Unity engine, written for this project: Component, Behaviour, MonoBehaviour (Invoke, coroutines, print) and the yield instructions.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject { get { Check(); return go; } }
        public Transform transform { get { Check(); return go.tr; } }
        public override string name { get => go != null ? go.name : base.name; set { if (go != null) go.name = value; else base.name = value; } }
        public string tag { get => gameObject.tag; set => gameObject.tag = value; }
        public bool CompareTag(string tag) => gameObject.CompareTag(tag);

        public T GetComponent<T>() => gameObject.GetComponent<T>();
        public Component GetComponent(Type type) => gameObject.GetComponent(type);
        public T[] GetComponents<T>() => gameObject.GetComponents<T>();
        public T GetComponentInChildren<T>(bool includeInactive = false) => gameObject.GetComponentInChildren<T>(includeInactive);
        public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
        public void SendMessage(string methodName, object value = null) => gameObject.SendMessage(methodName, value);
        public void BroadcastMessage(string methodName, object parameter = null) => gameObject.BroadcastMessage(methodName, parameter);

        /// <summary>
        /// Called on each component of an Instantiate clone after all its fields were copied from the original
        /// (references into the cloned hierarchy already remapped with remap; other reference-type fields are
        /// shared with the original), before Awake. Override to give the clone its own mutable state.
        /// </summary>
        protected internal virtual void OnCloned(Func<object, object> remap) { }
    }

    public class Behaviour : Component
    {
        internal bool on = true;

        public bool enabled
        {
            get => on;
            set
            {
                if (on == value) return;
                on = value;
                if (!(this is MonoBehaviour b)) return;
                if (value) Host.WakeOne(b);
                else if (b.live) { b.live = false; Host.Call(b, "OnDisable"); }
            }
        }

    }

    public class MonoBehaviour : Behaviour
    {
        internal bool awoken, started, live;
        internal readonly List<Coroutine> routines = new List<Coroutine>();

        public static void print(object message) => Debug.Log(message);

        public void Invoke(string methodName, float time)
        {
            if (Host.Method0(GetType(), methodName) == null)
            {
                Debug.LogError("Trying to Invoke method: " + GetType().Name + "." + methodName + " couldn't be called.");
                return;
            }
            Host.timers.Add(new Host.Timer { owner = this, method = methodName, due = Time.now + time, seq = ++Host.timerSeq });
        }

        public void CancelInvoke() => Host.timers.RemoveAll(t => t.owner == (object)this);
        public void CancelInvoke(string methodName) => Host.timers.RemoveAll(t => t.owner == (object)this && t.method == methodName);

        /// <summary>Runs the routine at once up to its first yield; the rest runs in the frame loop.</summary>
        public Coroutine StartCoroutine(IEnumerator routine)
        {
            if (routine == null) throw new NullReferenceException("routine is null");
            if (!go.activeInHierarchy)
            {
                Debug.LogError("Coroutine couldn't be started because the the game object '" + go.name + "' is inactive!");
                return null;
            }
            var c = new Coroutine { owner = this, routine = routine };
            routines.Add(c);
            Host.coroutines.Add(c);
            c.Advance();
            return c;
        }

        internal void StopRoutines()
        {
            foreach (var c in routines) c.done = true;
            routines.Clear();
        }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float seconds;
        public WaitForSeconds(float seconds) { this.seconds = seconds; }
    }

    public class AsyncOperation : YieldInstruction { }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour owner;
        internal IEnumerator routine;
        internal bool done;
        internal int resumeFrame;
        internal double until;
        internal Coroutine waitFor;

        internal bool Ready => Time.frameCount >= resumeFrame && Time.now >= until && (waitFor == null || waitFor.done);

        /// <summary>One step: run to the next yield and note what it waits for (null or anything else: next frame).</summary>
        internal void Advance()
        {
            bool more;
            try { more = routine.MoveNext(); }
            catch (Exception e) { Host.LogException(e); more = false; }
            if (!more || done)
            {
                done = true;
                owner.routines.Remove(this);
                foreach (var c in Host.coroutines.ToArray()) if (c.waitFor == this && !c.done) c.Advance();
                return;
            }
            object y = routine.Current;
            resumeFrame = Time.frameCount + 1;
            until = 0;
            waitFor = null;
            // Any other yielded object, such as an AsyncOperation, resumes next frame in this
            // stub; Unity holds a coroutine that yields an AsyncOperation until the operation has
            // finished.
            if (y is WaitForSeconds w) until = Time.now + w.seconds;
            else if (y is Coroutine sub) waitFor = sub;
            else if (y is IEnumerator nested) waitFor = owner.StartCoroutine(nested);
        }
    }
}
