// Stand-in for UnityEngine's Transform and RectTransform (Unity engine, not available here): hierarchy and TRS composition.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        [SerializeField] Vector3 m_LocalPosition;
        [SerializeField] Quaternion m_LocalRotation = Quaternion.identity;
        [SerializeField] Vector3 m_LocalScale = new Vector3(1, 1, 1);
        [NonSerialized] internal Transform m_Parent;
        [NonSerialized] internal List<Transform> m_Kids = new List<Transform>();

        internal Transform() { }

        public Vector3 localPosition { get => m_LocalPosition; set => m_LocalPosition = value; }
        public Quaternion localRotation { get => m_LocalRotation; set => m_LocalRotation = value; }
        public Vector3 localScale { get => m_LocalScale; set => m_LocalScale = value; }

        // World = parent world TRS composed (scale applied per axis, no skew).
        public Vector3 position
        {
            get => m_Parent == null ? m_LocalPosition : m_Parent.position + m_Parent.rotation * Mul(m_Parent.lossyScale, m_LocalPosition);
            set => m_LocalPosition = m_Parent == null ? value : Div(Inv(m_Parent.rotation) * (value - m_Parent.position), m_Parent.lossyScale);
        }
        public Quaternion rotation
        {
            get => m_Parent == null ? m_LocalRotation : m_Parent.rotation * m_LocalRotation;
            set => m_LocalRotation = m_Parent == null ? value : Inv(m_Parent.rotation) * value;
        }
        /// <summary>
        /// Parent scale is multiplied per axis regardless of rotation, unlike Unity, which takes
        /// lossyScale from the rotated world matrix, so for a child turned 90° about z under a
        /// parent scaled (2,1,1) Unity gives (1,2,1) while this gives (2,1,1).
        /// </summary>
        public Vector3 lossyScale => m_Parent == null ? m_LocalScale : Mul(m_Parent.lossyScale, m_LocalScale);
        public Vector3 up => rotation * new Vector3(0, 1, 0);

        static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
        static float D(float a, float b) => b == 0 ? 0 : a / b;
        static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(D(a.x, b.x), D(a.y, b.y), D(a.z, b.z));
        static Quaternion Inv(Quaternion q) { q.x = -q.x; q.y = -q.y; q.z = -q.z; return q; }

        public Transform parent { get => m_Parent; set => SetParent(value, true); }
        public Transform root { get { var t = this; while (t.m_Parent != null) t = t.m_Parent; return t; } }
        public int childCount => m_Kids.Count;
        public Transform GetChild(int index) => m_Kids[index];
        public IEnumerator GetEnumerator() => m_Kids.ToArray().GetEnumerator();

        public void SetParent(Transform p) => SetParent(p, true);
        public void SetParent(Transform p, bool worldPositionStays)
        {
            if (p == m_Parent) return;
            for (var a = p; a != null; a = a.m_Parent)
                if (a == this) { Debug.LogError("SetParent: a transform cannot be its own ancestor"); return; }
            Vector3 pos = position, sc = lossyScale; Quaternion rot = rotation;
            bool was = m_Go.activeInHierarchy;
            m_Parent?.m_Kids.Remove(this);
            m_Parent = p;
            p?.m_Kids.Add(this);
            if (worldPositionStays)
            {
                position = pos; rotation = rot;
                m_LocalScale = p == null ? sc : Div(sc, p.lossyScale);
            }
            EngineLoop.HierarchyChanged(m_Go, was);
        }
        List<Transform> Siblings() => m_Parent?.m_Kids;
        public void SetAsLastSibling() => SetSiblingIndex(int.MaxValue);
        public void SetSiblingIndex(int index)
        {
            var s = Siblings();
            // A root transform keeps its place here, while in Unity SetSiblingIndex on a root
            // object reorders it among the scene's root objects.
            if (s == null) return;
            s.Remove(this);
            s.Insert(Math.Clamp(index, 0, s.Count), this);
        }

        // Replaces this Transform by a RectTransform in place (AddComponent<RectTransform>).
        internal void ToRect()
        {
            var r = new RectTransform { m_LocalPosition = m_LocalPosition, m_LocalRotation = m_LocalRotation, m_LocalScale = m_LocalScale, m_Parent = m_Parent, m_Kids = m_Kids };
            if (m_Parent != null) m_Parent.m_Kids[m_Parent.m_Kids.IndexOf(this)] = r;
            foreach (var k in m_Kids) k.m_Parent = r;
            var g = m_Go;
            r.m_Go = g; g.m_Comps[g.m_Comps.IndexOf(this)] = r; g.m_Transform = r;
            m_Dead = true;
            EngineLoop.Register(r);
        }
    }

    public class RectTransform : Transform
    {
        [SerializeField] Vector2 m_SizeDelta = new Vector2(100, 100);
        [SerializeField] Vector2 m_AnchorMin = new Vector2(0.5f, 0.5f), m_AnchorMax = new Vector2(0.5f, 0.5f);

        internal RectTransform() { }

        public Vector2 sizeDelta { get => m_SizeDelta; set => m_SizeDelta = value; }
        public Vector2 anchorMin { get => m_AnchorMin; set => m_AnchorMin = value; }
        public Vector2 anchorMax { get => m_AnchorMax; set => m_AnchorMax = value; }
    }
}
