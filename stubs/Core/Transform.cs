// Stand-in for the Unity engine, written for this project: Transform (ordered hierarchy, world pose through parents, Translate/Rotate/LookAt), RectTransform (a screen rect in pixels) and Space.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public enum Space { World = 0, Self = 1 }

    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        internal Vector3 lp;
        internal Quaternion lr = Quaternion.identity;
        internal Vector3 ls = Vector3.one;

        internal Transform() { }

        internal virtual void CopyPose(Transform o) { lp = o.lp; lr = o.lr; ls = o.ls; }

        // ---- hierarchy ----
        public Transform parent { get => parentT; set => SetParent(value); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

        public Transform GetChild(int index)
        {
            Check();
            if (index < 0 || index >= children.Count) throw new IndexOutOfRangeException("Transform child out of bounds");
            return children[index];
        }

        /// <summary>A descendant by relative path "B/C" (inactive ones too).</summary>
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (var part in n.Split('/'))
                if ((t = t.children.Find(c => c.go.name == part)) == null) return null;
            return t;
        }

        public void SetParent(Transform p) => SetParent(p, true);

        public void SetParent(Transform parent, bool worldPositionStays)
        {
            Check();
            for (var a = parent; a != null; a = a.parentT)
                if (a == (object)this) { Debug.LogError("Cannot make '" + name + "' a child of itself or of its own child."); return; }
            bool was = go.activeInHierarchy;
            Reparent(parent, worldPositionStays);
            if (was != go.activeInHierarchy) { if (was) Host.Sleep(go); else Host.Wake(go); }
        }

        /// <summary>Moves under p (no Awake/OnEnable); under a prefab asset the object becomes part of it.</summary>
        internal virtual void Reparent(Transform p, bool stays = false)
        {
            Vector3 wp = position, ws = lossyScale;
            Quaternion wr = rotation;
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
            if (stays)
            {
                position = wp;
                rotation = wr;
                Vector3 s = p == null ? Vector3.one : p.lossyScale;
                ls = new Vector3(Div(ws.x, s.x), Div(ws.y, s.y), Div(ws.z, s.z));
            }
            if (p != null && p.go.isAsset) MarkAsset(go);
        }

        static void MarkAsset(GameObject g)
        {
            g.isAsset = true;
            foreach (var c in g.tr.children) MarkAsset(c.go);
        }

        static float Div(float a, float b) => b == 0 ? 0 : a / b;

        // ---- pose ----
        public virtual Vector3 position
        {
            get { Check(); return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { Check(); lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public virtual Vector3 localPosition { get => lp; set => lp = value; }
        public Quaternion rotation
        {
            get { Check(); return parentT == null ? lr : parentT.rotation * lr; }
            set { Check(); lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 localScale { get => ls; set => ls = value; }
        public Vector3 lossyScale => parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls);
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;

        public virtual Vector3 TransformPoint(Vector3 p)
        {
            Vector3 w = lp + lr * Vector3.Scale(ls, p);
            return parentT == null ? w : parentT.TransformPoint(w);
        }

        public virtual Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 q = Quaternion.Inverse(lr) * ((parentT == null ? p : parentT.InverseTransformPoint(p)) - lp);
            return new Vector3(Div(q.x, ls.x), Div(q.y, ls.y), Div(q.z, ls.z));
        }


        public void Translate(Vector3 translation) => Translate(translation, Space.Self);
        public void Translate(Vector3 translation, Space relativeTo) => position += relativeTo == Space.Self ? rotation * translation : translation;
        public void Translate(float x, float y, float z, Space relativeTo = Space.Self) => Translate(new Vector3(x, y, z), relativeTo);

        public void Rotate(Vector3 eulers) => Rotate(eulers, Space.Self);
        public void Rotate(Vector3 eulers, Space relativeTo) => Turn(Quaternion.Euler(eulers), relativeTo);
        public void Rotate(float xAngle, float yAngle, float zAngle, Space relativeTo = Space.Self) => Rotate(new Vector3(xAngle, yAngle, zAngle), relativeTo);
        public void Rotate(Vector3 axis, float angle, Space relativeTo = Space.Self) => Turn(Quaternion.AngleAxis(angle, axis), relativeTo);

        void Turn(Quaternion q, Space relativeTo)
        {
            if (relativeTo == Space.Self) lr = lr * q;
            else rotation = q * rotation;
        }

        public void LookAt(Transform target) => LookAt(target.position, Vector3.up);
        public void LookAt(Vector3 worldPosition) => LookAt(worldPosition, Vector3.up);
        public void LookAt(Vector3 worldPosition, Vector3 worldUp)
        {
            Vector3 d = worldPosition - position;
            if (d.sqrMagnitude > 0) rotation = Quaternion.LookRotation(d, worldUp);
        }
    }

    /// <summary>
    /// A screen rect in pixels (1280x720, origin bottom-left). Without anchors (the default) offsetMin/offsetMax read and
    /// write that rect in screen pixels, and the rect moves with its parent rect's centre (Unity's centred anchors).
    /// Once anchorMin/anchorMax are set, offsets are Unity's: from the anchor points in the parent's rect
    /// (anchors (0,0)-(1,1) with zero offsets fill the parent). position is the rect's centre, as on an overlay canvas.
    /// </summary>
    public sealed class RectTransform : Transform
    {
        Vector2 oMin, oMax, aMin, aMax;
        bool anchored;

        internal RectTransform() { }

        /// <summary>Puts a RectTransform in place of old, keeping the hierarchy.</summary>
        internal static RectTransform Replace(Transform old)
        {
            var rt = new RectTransform { go = old.go, parentT = old.parentT, lr = old.lr, ls = old.ls };
            var g = old.go;
            g.components[g.components.IndexOf(old)] = rt;
            g.tr = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            rt.children.AddRange(old.children);
            foreach (var c in rt.children) c.parentT = rt;
            old.children.Clear();
            old.destroyed = true;
            return rt;
        }

        internal override void CopyPose(Transform o)
        {
            base.CopyPose(o);
            if (o is RectTransform r) { oMin = r.oMin; oMax = r.oMax; aMin = r.aMin; aMax = r.aMax; anchored = r.anchored; }
        }

        Vector2 Base(Vector2 a)
        {
            var p = parentT as RectTransform;
            Vector2 min = p != null ? p.ScreenMin : Vector2.zero, max = p != null ? p.ScreenMax : new Vector2(Host.ScreenWidth, Host.ScreenHeight);
            if (anchored) return new Vector2(min.x + a.x * (max.x - min.x), min.y + a.y * (max.y - min.y));
            return p != null ? (min + max) / 2 : Vector2.zero;
        }

        internal Vector2 ScreenMin => Base(aMin) + oMin;
        internal Vector2 ScreenMax => Base(aMax) + oMax;
        internal Vector2 ScreenCenter => (ScreenMin + ScreenMax) / 2;
        internal bool ContainsScreenPoint(Vector2 p)
        {
            Vector2 a = ScreenMin, b = ScreenMax;
            return p.x >= a.x && p.x <= b.x && p.y >= a.y && p.y <= b.y;
        }

        public Vector2 offsetMin { get => anchored ? oMin : ScreenMin; set => oMin = anchored ? value : value - Base(aMin); }
        public Vector2 offsetMax { get => anchored ? oMax : ScreenMax; set => oMax = anchored ? value : value - Base(aMax); }
        public Vector2 anchorMin { get => aMin; set => Anchor(value, aMax); }
        public Vector2 anchorMax { get => aMax; set => Anchor(aMin, value); }
        public Vector2 sizeDelta
        {
            get => oMax - oMin;
            set { Vector2 c = (oMin + oMax) / 2; oMin = c - value / 2; oMax = c + value / 2; }
        }

        /// <summary>Setting anchors keeps the rect where it is on screen.</summary>
        void Anchor(Vector2 min, Vector2 max)
        {
            Vector2 a = ScreenMin, b = ScreenMax;
            aMin = min; aMax = max; anchored = true;
            oMin = a - Base(aMin); oMax = b - Base(aMax);
        }

        public override Vector3 position
        {
            get { Check(); Vector2 c = ScreenCenter; return new Vector3(c.x, c.y, 0); }
            set { Check(); Vector2 d = (Vector2)value - ScreenCenter; oMin += d; oMax += d; }
        }
        public override Vector3 localPosition
        {
            get => parentT == null ? position : parentT.InverseTransformPoint(position);
            set => position = parentT == null ? value : parentT.TransformPoint(value);
        }
        /// <summary>
        /// Unlike Unity, whose RectTransform.TransformPoint applies the rect's rotation and scale,
        /// this stub only adds the rect's screen centre; InverseTransformPoint below only subtracts
        /// it.
        /// </summary>
        public override Vector3 TransformPoint(Vector3 p) => position + p;
        public override Vector3 InverseTransformPoint(Vector3 p) => p - position;

        /// <summary>Bottom-left, top-left, top-right, bottom-right, in screen pixels.</summary>
        public void GetWorldCorners(Vector3[] fourCornersArray)
        {
            // The corners come straight from the screen rect, so the rect's rotation and scale are
            // ignored, unlike Unity, which rotates and scales the corners about the pivot.
            Vector2 a = ScreenMin, b = ScreenMax;
            fourCornersArray[0] = new Vector3(a.x, a.y, 0);
            fourCornersArray[1] = new Vector3(a.x, b.y, 0);
            fourCornersArray[2] = new Vector3(b.x, b.y, 0);
            fourCornersArray[3] = new Vector3(b.x, a.y, 0);
        }

        internal override void Reparent(Transform p, bool stays = false)
        {
            Vector2 a = ScreenMin, b = ScreenMax;
            // Unlike Unity, which keeps world rotation and scale when worldPositionStays is true,
            // this stub keeps only the on-screen rect; local rotation and scale stay as they were,
            // so world rotation changes with a rotated parent.
            base.Reparent(p, false);
            if (stays) { oMin = a - Base(aMin); oMax = b - Base(aMax); }
        }
    }
}
