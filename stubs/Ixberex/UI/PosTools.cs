// Stand-in for the Ixberex framework's UI: PosTools (world position to a position on the UI canvas).
using UnityEngine;

namespace Ixberex
{
    public static class PosTools
    {
        // The world point as seen by the main camera, put on the canvas plane seen by the canvas's camera.
        public static Vector3 ConvertWorldToUIPos(Vector3 worldPos, Canvas canvas)
        {
            Vector3 screen = Camera.main.WorldToScreenPoint(worldPos);
            Transform uiCamera = canvas.worldCamera.transform;
            screen.z = Vector3.Dot(canvas.transform.position - uiCamera.position, uiCamera.forward);
            return canvas.worldCamera.ScreenToWorldPoint(screen);
        }
    }
}
