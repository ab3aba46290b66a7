// Stand-in for UnityEngine (Unity engine): Rect. Not Unity: the least that lets the scripts run.
using System;
using System.Globalization;

namespace UnityEngine {
    /// <summary>Axis-aligned rectangle from (x, y) with width and height.</summary>
    public struct Rect : IEquatable<Rect> {
        float m_X, m_Y, m_Width, m_Height;

        public Rect(float x, float y, float width, float height) { m_X = x; m_Y = y; m_Width = width; m_Height = height; }

        public float x => m_X;
        public float y => m_Y;
        public float width => m_Width;
        public float xMin => m_X;
        public float yMin => m_Y;
        public float xMax => m_X + m_Width;
        public float yMax => m_Y + m_Height;

        /// <summary>True when the point lies inside (min edges included, max edges not).</summary>
        public bool Contains(Vector2 p) =>
            p.x >= xMin && p.x < xMax && p.y >= yMin && p.y < yMax;

        public bool Equals(Rect o) => m_X.Equals(o.m_X) && m_Y.Equals(o.m_Y) && m_Width.Equals(o.m_Width) && m_Height.Equals(o.m_Height);
        public override bool Equals(object o) => o is Rect r && Equals(r);
        public override int GetHashCode() => HashCode.Combine(m_X, m_Y, m_Width, m_Height);
        public override string ToString() => string.Format(CultureInfo.InvariantCulture,
            "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", m_X, m_Y, m_Width, m_Height);
    }
}
