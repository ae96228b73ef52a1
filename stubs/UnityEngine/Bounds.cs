// Stand-in for UnityEngine's Bounds (Unity engine, not available here): axis-aligned box from centre and size.
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Bounds
    {
        public Vector3 center, size;
        public Bounds(Vector3 center, Vector3 size) { this.center = center; this.size = size; }
    }
}
