// Stand-in for UnityEngine (Unity engine): Bounds. Not Unity: the least that lets the scripts run.
namespace UnityEngine {
    /// <summary>Axis-aligned box: center and extents (half the size).</summary>
    public struct Bounds {
        Vector3 m_Center, m_Extents;

        public Vector3 size => m_Extents * 2f;
        public Vector3 min => m_Center - m_Extents;
        public Vector3 max => m_Center + m_Extents;

        public void SetMinMax(Vector3 min, Vector3 max) { m_Extents = (max - min) * 0.5f; m_Center = min + m_Extents; }

        /// <summary>True when the boxes overlap or touch.</summary>
        public bool Intersects(Bounds b) {
            Vector3 lo = min, hi = max, blo = b.min, bhi = b.max;
            return lo.x <= bhi.x && hi.x >= blo.x && lo.y <= bhi.y && hi.y >= blo.y && lo.z <= bhi.z && hi.z >= blo.z;
        }
    }
}
