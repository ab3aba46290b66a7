// Stand-in for UnityEngine (Unity engine): Ray. Not Unity: the least that lets the scripts run.
namespace UnityEngine {
    /// <summary>Half-line from origin along a normalized direction.</summary>
    public struct Ray {
        Vector3 m_Origin, m_Direction;

        public Ray(Vector3 origin, Vector3 direction) { m_Origin = origin; m_Direction = direction.normalized; }

        public Vector3 origin { get => m_Origin; }
        public Vector3 direction { get => m_Direction; }
    }
}
