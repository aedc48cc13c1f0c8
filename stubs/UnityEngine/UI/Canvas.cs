// Stand-in for UnityEngine (Unity engine): Canvas, state only.
namespace UnityEngine
{
    /// <summary>
    /// Holds the world camera and sorting order as plain stored values.
    /// </summary>
    public class Canvas : Behaviour
    {
        private Camera m_WorldCamera;
        private int m_SortingOrder;

        public Camera worldCamera
        {
            get { return m_WorldCamera; }
            set { m_WorldCamera = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }
    }
}
