// Stand-in for Unity's Transform and RectTransform: hierarchy, local/world position and scale, stored rotation.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    // World position = parent world position + local position scaled by the parent's lossy scale.
    // Rotation is stored (as Euler angles) and reported but does not turn child positions.
    public class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        internal Vector3 localPos, localScl = Vector3.one, localEuler;

        public Transform parent { get => parentT; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.parentT != null) t = t.parentT; return t; } }
        public int childCount => children.Count;
        public Transform GetChild(int index) => children[index];
        public IEnumerator GetEnumerator() { for (int i = 0; i < children.Count; i++) yield return children[i]; }
        public bool IsChildOf(Transform p) { for (var t = this; t != null; t = t.parentT) if (t == p) return true; return false; }

        public Vector3 localPosition { get => localPos; set => localPos = value; }
        public Vector3 localScale { get => localScl; set => localScl = value; }
        public Vector3 lossyScale => parentT == null ? localScl : Vector3.Scale(parentT.lossyScale, localScl);
        public Vector3 position
        {
            get => parentT == null ? localPos : parentT.TransformPoint(localPos);
            set => localPos = parentT == null ? value : parentT.InverseTransformPoint(value);
        }
        internal Vector3 WorldEulerRaw => parentT == null ? localEuler : parentT.WorldEulerRaw + localEuler;
        public Vector3 eulerAngles
        {
            get => Normalize(WorldEulerRaw);
            set => localEuler = parentT == null ? value : value - parentT.WorldEulerRaw;
        }
        public Vector3 localEulerAngles { get => Normalize(localEuler); set => localEuler = value; }
        public Quaternion rotation { get => Quaternion.Euler(WorldEulerRaw); set => eulerAngles = value.eulerAngles; }
        public Quaternion localRotation { get => Quaternion.Euler(localEuler); set => localEuler = value.eulerAngles; }
        public Vector3 right => rotation * Vector3.right;
        public Vector3 up => rotation * Vector3.up;
        public Vector3 forward => rotation * Vector3.forward;
        static Vector3 Normalize(Vector3 e) => new Vector3(Mathf.Repeat(e.x, 360f), Mathf.Repeat(e.y, 360f), Mathf.Repeat(e.z, 360f));

        public Vector3 TransformPoint(Vector3 p) => position + Vector3.Scale(p, lossyScale);
        public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
        public Vector3 InverseTransformPoint(Vector3 p)
        {
            Vector3 d = p - position, s = lossyScale;
            return new Vector3(s.x != 0 ? d.x / s.x : 0, s.y != 0 ? d.y / s.y : 0, s.z != 0 ? d.z / s.z : 0);
        }
        public void Translate(Vector3 translation) => position += translation;
        public void Translate(float x, float y, float z) => Translate(new Vector3(x, y, z));
        /// <summary>
        /// Adds the angles to the stored local Euler values, while Unity composes rotations as
        /// quaternions, so with more than one axis turned the two can end at different angles.
        /// </summary>
        public void Rotate(Vector3 eulers) => localEuler += eulers;
        public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == parentT || destroyed) return;
            if (p != null && p.IsChildOf(this)) { Debug.LogError("Cannot make a transform a child of itself or its children."); return; }
            Vector3 wp = position, ws = lossyScale, we = WorldEulerRaw;
            bool wasDdol = root.go.dontDestroyOnLoad;
            if (parentT != null) parentT.children.Remove(this); else Engine.roots.Remove(go);
            parentT = p;
            if (p != null) p.children.Add(this);
            else { Engine.roots.Add(go); go.dontDestroyOnLoad = wasDdol; }
            if (worldPositionStays)
            {
                position = wp;
                Vector3 ps = p == null ? Vector3.one : p.lossyScale;
                localScl = new Vector3(ps.x != 0 ? ws.x / ps.x : ws.x, ps.y != 0 ? ws.y / ps.y : ws.y, ps.z != 0 ? ws.z / ps.z : ws.z);
                localEuler = p == null ? we : we - p.WorldEulerRaw;
            }
            Engine.Reconcile(go);
        }

        public Transform Find(string n)
        {
            if (n == null) return null;
            Transform t = this;
            foreach (var part in n.Split('/'))
            {
                if (part.Length == 0) continue;
                Transform next = null;
                if (part == "..") next = t.parentT;
                else foreach (var c in t.children) if (!c.destroyed && c.name == part) { next = c; break; }
                if (next == null) return null;
                t = next;
            }
            return t;
        }
        public Transform FindChild(string n) => Find(n);

        public int GetSiblingIndex() => parentT != null ? parentT.children.IndexOf(this) : Engine.roots.IndexOf(go);
        public void SetSiblingIndex(int index)
        {
            // A root object keeps its place here, since only a parent's child list is reordered,
            // unlike Unity, which also reorders the scene's roots; GetSiblingIndex still reads a
            // root's place from Engine.roots.
            if (parentT == null) return;
            var list = parentT.children;
            list.Remove(this);
            list.Insert(Math.Max(0, Math.Min(index, list.Count)), this);
        }
        public void SetAsFirstSibling() => SetSiblingIndex(0);
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void DetachChildren() { foreach (var c in children.ToArray()) c.SetParent(null, true); }

        // Swaps a GameObject's Transform for a RectTransform holding the same state, as Unity does.
        internal static RectTransform MakeRect(GameObject go)
        {
            if (go.transform is RectTransform r) return r;
            var old = go.transform;
            var rt = new RectTransform { go = go, parentT = old.parentT, children = old.children, localPos = old.localPos, localScl = old.localScl, localEuler = old.localEuler };
            go.components[0] = rt;
            foreach (var c in rt.children) c.parentT = rt;
            if (old.parentT != null) old.parentT.children[old.parentT.children.IndexOf(old)] = rt;
            old.destroyed = true;
            return rt;
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100, 100);
        public Vector2 anchorMin = new Vector2(0.5f, 0.5f), anchorMax = new Vector2(0.5f, 0.5f), pivot = new Vector2(0.5f, 0.5f);
        // The anchored position is kept as the local x/y (anchors at the parent's pivot).
        public Vector2 anchoredPosition
        {
            get => new Vector2(localPos.x, localPos.y);
            set => localPos = new Vector3(value.x, value.y, localPos.z);
        }
        /// <summary>
        /// Built from sizeDelta and pivot alone, so stretched anchors (anchorMin differing from
        /// anchorMax) add nothing here, unlike Unity, where the size also spans the parent's anchor
        /// area. Example: sizeDelta 100x100 with pivot 0.5 gives a rect from -50,-50, 100 wide and
        /// 100 high.
        /// </summary>
        public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
    }
}
