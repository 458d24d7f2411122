// Stand-in for the engine's Ray (not the engine): an origin and a direction kept normalized.
namespace UnityEngine
{
    public struct Ray
    {
        Vector3 m_origin, m_direction;

        public Ray(Vector3 origin, Vector3 direction) { m_origin = origin; m_direction = direction.normalized; }

        public Vector3 origin { get => m_origin; }
        public Vector3 direction { get => m_direction; }

        public override string ToString() => "Origin: " + m_origin + ", Dir: " + m_direction;
    }
}
