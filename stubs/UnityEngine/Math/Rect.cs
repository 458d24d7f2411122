// Stand-in for the engine's Rect (not the engine): a screen rectangle (width is read).
using System;
using System.Globalization;

namespace UnityEngine
{
    public struct Rect : IEquatable<Rect>
    {
        float m_x, m_y, m_w, m_h;

        public Rect(float x, float y, float width, float height) { m_x = x; m_y = y; m_w = width; m_h = height; }

        /// <summary>
        /// Only width is readable here, unlike Unity's Rect.
        /// </summary>
        public float width { get => m_w; }

        public bool Equals(Rect other) => m_x.Equals(other.m_x) && m_y.Equals(other.m_y) && m_w.Equals(other.m_w) && m_h.Equals(other.m_h);
        public override bool Equals(object other) => other is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(m_x, m_y, m_w, m_h);

        public override string ToString() =>
            string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_x, m_y, m_w, m_h);
    }
}
