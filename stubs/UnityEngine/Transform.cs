// Stand-in for the Unity engine: Transform and RectTransform (hierarchy and local/world placement).
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();
        Vector3 lp, ls = Vector3.one;
        Quaternion lr = Quaternion.identity;

        protected internal Transform() { }

        public Vector3 localPosition { get { return lp; } set { lp = value; } }
        public Quaternion localRotation { get { return lr; } set { lr = value; } }
        public Vector3 localScale { get { return ls; } set { ls = value; } }
        public Vector3 localEulerAngles { get { return lr.eulerAngles; } set { lr = Quaternion.Euler(value); } }
        public Vector3 position
        {
            get { return parentT == null ? lp : parentT.TransformPoint(lp); }
            set { lp = parentT == null ? value : parentT.InverseTransformPoint(value); }
        }
        public Quaternion rotation
        {
            get { return parentT == null ? lr : parentT.rotation * lr; }
            set { lr = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value; }
        }
        public Vector3 eulerAngles { get { return rotation.eulerAngles; } set { rotation = Quaternion.Euler(value); } }
        public Vector3 lossyScale { get { return parentT == null ? ls : Vector3.Scale(parentT.lossyScale, ls); } }
        public Vector3 right { get { return rotation * Vector3.right; } }
        public Vector3 up { get { return rotation * Vector3.up; } }
        public Vector3 forward { get { return rotation * Vector3.forward; } }

        public Transform parent { get { return parentT; } set { SetParent(value, true); } }
        public void SetParent(Transform parent) { SetParent(parent, true); }
        public void SetParent(Transform parent, bool worldPositionStays)
        {
            if ((object)parent != null && parent.destroyed) parent = null;
            for (Transform t = parent; t != null; t = t.parentT)
                if (t == this) { Debug.LogError("Cannot make a transform its own descendant"); return; }
            Vector3 wp = position, wsc = lossyScale;
            Quaternion wr = rotation;
            if (parentT != null) parentT.children.Remove(this);
            parentT = parent;
            if (parent != null) parent.children.Add(this);
            if (worldPositionStays)
            {
                position = wp;
                rotation = wr;
                Vector3 ps = parent == null ? Vector3.one : parent.lossyScale;
                ls = new Vector3(Div(wsc.x, ps.x), Div(wsc.y, ps.y), Div(wsc.z, ps.z));
            }
            if (go != null) UnityHost.HierarchyChanged(go);
        }

        public int childCount { get { return children.Count; } }
        public Transform GetChild(int index) { return children[index]; }
        public Transform Find(string n)
        {
            Transform t = this;
            foreach (string part in n.Split('/'))
            {
                if (part == "") continue;
                Transform next = null;
                foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public IEnumerator GetEnumerator()
        {
            for (int i = 0; i < children.Count; i++) yield return children[i];
        }

        public Vector3 TransformPoint(Vector3 position)
        {
            Vector3 v = lp + lr * Vector3.Scale(ls, position);
            return parentT == null ? v : parentT.TransformPoint(v);
        }
        public Vector3 InverseTransformPoint(Vector3 position)
        {
            if (parentT != null) position = parentT.InverseTransformPoint(position);
            Vector3 v = Quaternion.Inverse(lr) * (position - lp);
            return new Vector3(Div(v.x, ls.x), Div(v.y, ls.y), Div(v.z, ls.z));
        }
        public Vector3 TransformDirection(Vector3 direction) { return rotation * direction; }
        public void Translate(Vector3 translation) { position = position + TransformDirection(translation); }
        public void Rotate(Vector3 eulers)
        {
            Quaternion q = lr * Quaternion.Euler(eulers);
            float m = (float)System.Math.Sqrt(q.x * q.x + q.y * q.y + q.z * q.z + q.w * q.w);
            lr = m > 0f ? new Quaternion(q.x / m, q.y / m, q.z / m, q.w / m) : Quaternion.identity;
        }

        static float Div(float a, float b) { return b == 0f ? 0f : a / b; }

        internal void CopyLocal(Transform from) { lp = from.lp; lr = from.lr; ls = from.ls; }

        internal void ReplaceWith(Transform t)
        {
            t.CopyLocal(this);
            t.go = go;
            t.parentT = parentT;
            if (parentT != null) parentT.children[parentT.children.IndexOf(this)] = t;
            foreach (Transform c in children) { c.parentT = t; t.children.Add(c); }
            children.Clear();
            go.components[go.components.IndexOf(this)] = t;
            go.transform = t;
            destroyed = true;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta { get; set; }
        /// <summary>
        /// Always centred on the object and sized by sizeDelta alone; Unity adds the anchor spread
        /// to the size and places the rect by the pivot.
        /// </summary>
        public Rect rect { get { Vector2 s = sizeDelta; return new Rect(-s.x * 0.5f, -s.y * 0.5f, s.x, s.y); } }
    }
}
