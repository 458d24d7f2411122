// Stand-in for the engine's Bounds (not the engine): an axis-aligned box, its centre and corners.
using System;

namespace UnityEngine
{
    public struct Bounds : IEquatable<Bounds>
    {
        Vector3 m_center, m_extents;

        public Bounds(Vector3 center, Vector3 size) { m_center = center; m_extents = size * 0.5f; }

        /// <summary>
        /// No size or extents getters here, unlike Unity.
        /// </summary>
        public Vector3 center { get => m_center; }
        public Vector3 min { get => m_center - m_extents; }
        public Vector3 max { get => m_center + m_extents; }

        public bool Equals(Bounds other) => m_center.Equals(other.m_center) && m_extents.Equals(other.m_extents);
        public override bool Equals(object other) => other is Bounds b && Equals(b);
        public override int GetHashCode() => HashCode.Combine(m_center, m_extents);

        public override string ToString() => "Center: " + m_center + ", Extents: " + m_extents;
    }
}
