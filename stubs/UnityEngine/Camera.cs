// Stand-in for UnityEngine (Unity engine): Camera with its screen/world projection.
using System;

namespace UnityEngine
{
    public class Camera : Behaviour
    {
        // Vertical, in degrees.
        private const float FieldOfView = 60f;
        // Half the view height in world units.
        private const float OrthographicSize = 5f;
        private const float NearClipPlane = 0.3f;

        private bool m_Orthographic;
        private DepthTextureMode m_DepthTextureMode;

        // The first enabled camera in the scene tagged "MainCamera".
        public static Camera main
        {
            get
            {
                foreach (Camera camera in FindObjectsOfType<Camera>())
                {
                    if (camera.enabled && camera.CompareTag("MainCamera"))
                    {
                        return camera;
                    }
                }
                return null;
            }
        }

        public bool orthographic
        {
            get { return m_Orthographic; }
            set { m_Orthographic = value; }
        }

        public float aspect
        {
            get { return (float)Screen.width / Screen.height; }
        }

        public DepthTextureMode depthTextureMode
        {
            get { return m_DepthTextureMode; }
            set { m_DepthTextureMode = value; }
        }

        // From the near plane through the screen point (pixels, origin bottom left).
        public Ray ScreenPointToRay(Vector3 position)
        {
            Vector3 onNear = ViewToWorld(position, NearClipPlane);
            Vector3 direction = m_Orthographic ? transform.rotation * Vector3.forward : onNear - transform.position;
            return new Ray(onNear, direction);
        }

        // position.z is the distance in front of the camera.
        public Vector3 ScreenToWorldPoint(Vector3 position)
        {
            return ViewToWorld(position, position.z);
        }

        // z of the result is the distance in front of the camera.
        public Vector3 WorldToScreenPoint(Vector3 position)
        {
            Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
            float halfHeight = m_Orthographic ? OrthographicSize : HalfHeightTan() * local.z;
            float halfWidth = halfHeight * aspect;
            return new Vector3((local.x / halfWidth + 1f) * 0.5f * Screen.width,
                (local.y / halfHeight + 1f) * 0.5f * Screen.height, local.z);
        }

        private Vector3 ViewToWorld(Vector3 screen, float depth)
        {
            float nx = screen.x / Screen.width * 2f - 1f;
            float ny = screen.y / Screen.height * 2f - 1f;
            float halfHeight = m_Orthographic ? OrthographicSize : HalfHeightTan() * depth;
            float halfWidth = halfHeight * aspect;
            return transform.position + transform.rotation * new Vector3(nx * halfWidth, ny * halfHeight, depth);
        }

        private float HalfHeightTan()
        {
            return (float)Math.Tan(FieldOfView * 0.5f * Mathf.Deg2Rad);
        }
    }
}
