// Stand-in for UnityEngine (Unity engine): Plane.
namespace UnityEngine
{
    // Only the normal is kept: the split the game asks for needs nothing else.
    public struct Plane
    {
        private Vector3 m_Normal;

        public Plane(Vector3 inNormal, Vector3 inPoint)
        {
            m_Normal = inNormal.normalized;
        }

        public Vector3 normal
        {
            get { return m_Normal; }
        }
    }
}
