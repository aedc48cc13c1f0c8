// Stand-in for the Ixberex framework's UI: the UI root (UIRoot) holding the root canvas.
using UnityEngine;

namespace Ixberex
{
    public class UIRoot : MonoBehaviour
    {
        public Canvas rootCanvas;

        // Distance from the UI camera to the canvas plane.
        private const float PlaneDistance = 100f;

        // A root "UIRoot" with a Canvas whose world camera is an orthographic "UICamera" child
        // looking at the canvas plane.
        internal static UIRoot Create()
        {
            GameObject go = new GameObject("UIRoot", typeof(RectTransform));
            Canvas canvas = go.AddComponent<Canvas>();
            GameObject cameraGo = new GameObject("UICamera");
            cameraGo.transform.SetParent(go.transform, false);
            cameraGo.transform.localPosition = new Vector3(0f, 0f, -PlaneDistance);
            Camera camera = cameraGo.AddComponent<Camera>();
            camera.orthographic = true;
            canvas.worldCamera = camera;
            UIRoot root = go.AddComponent<UIRoot>();
            root.rootCanvas = canvas;
            return root;
        }
    }
}
