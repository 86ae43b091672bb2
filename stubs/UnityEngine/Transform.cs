// Stand-in for the Unity engine: Transform, a plain TRS hierarchy (world values composed from the parents).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        internal Vector3 localPos = Vector3.zero;
        internal Quaternion localRot = Quaternion.identity;
        internal Vector3 localScl = Vector3.one;
        internal Transform parentT;
        internal readonly List<Transform> children = new List<Transform>();

        internal Transform() { }

        // ---- local values
        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Quaternion localRotation { get => localRot; set => localRot = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }

        // ---- world values
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        public Quaternion rotation
        {
            get => parentT == null ? localRot : parentT.rotation * localRot;
            set => localRot = parentT == null ? value : Quaternion.Inverse(parentT.rotation) * value;
        }
        public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
        /// <summary>
        /// Multiplies the scales axis by axis and ignores the parents' rotations, whereas Unity's
        /// lossyScale also reflects rotated, non-uniformly scaled parents.
        /// </summary>
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);

        public Vector3 TransformPoint(Vector3 p)
        {
            var local = localPos + localRot * Vector3.Scale(localScl, p);
            return parentT == null ? local : parentT.TransformPoint(local);
        }
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            if (parentT != null) p = parentT.InverseTransformPoint(p);
            var v = Quaternion.Inverse(localRot) * (p - localPos);
            return new Vector3(Div(v.x, localScl.x), Div(v.y, localScl.y), Div(v.z, localScl.z));
        }
        static float Div(float a, float b) => Math.Abs(b) < 1e-12f ? 0f : a / b;

        // ---- hierarchy
        public Transform parent
        {
            get => parentT;
            set
            {
                if (value == parentT) return;
                for (var p = value; p != null; p = p.parentT)
                    if (p == this) { Debug.LogError("Cannot make " + name + " a child of itself"); return; }
                Vector3 wp = position, ws = lossyScale;
                Quaternion wr = rotation;
                parentT?.children.Remove(this);
                parentT = value;
                parentT?.children.Add(this);
                position = wp;
                rotation = wr;
                if (parentT == null) localScl = ws;
                else
                {
                    var ps = parentT.lossyScale;
                    localScl = new Vector3(Div(ws.x, ps.x), Div(ws.y, ps.y), Div(ws.z, ps.z));
                }
            }
        }
        /// <summary>Reparent keeping the local values (used by the engine when cloning).</summary>
        internal void SetParentLocal(Transform p)
        {
            parentT?.children.Remove(this);
            parentT = p;
            p?.children.Add(this);
        }

        public int childCount => children.Count;

        /// <summary>Direct child by name (also inactive ones); "a/b" walks down a path.</summary>
        public Transform Find(string name)
        {
            if (name == null) return null;
            var t = this;
            foreach (var part in name.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform found = null;
                foreach (var c in t.children) if (!c.destroyed && c.go.name == part) { found = c; break; }
                if (found == null) return null;
                t = found;
            }
            return t;
        }
        public Transform FindChild(string name) => Find(name);

        /// <summary>Enumerates the direct children (a snapshot, so the loop body may reparent them).</summary>
        public IEnumerator GetEnumerator() => children.FindAll(c => !c.destroyed).GetEnumerator();
    }
}
