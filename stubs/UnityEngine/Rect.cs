// Stand-in for UnityEngine (Unity engine): Rect. Not Unity: the least that lets the scripts run.
namespace UnityEngine {
    /// <summary>Axis-aligned rectangle from (x, y) with width and height.</summary>
    public struct Rect {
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
    }
}
