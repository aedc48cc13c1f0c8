// Stand-in for QuickEngine (QuickEngine.Extensions): the Transform and RectTransform extension methods.
using UnityEngine;

namespace QuickEngine.Extensions
{
    public static class RectTransformExtensions
    {
        public static RectTransform rectTransform(this Transform transform)
        {
            return transform as RectTransform;
        }

        public static float GetHeight(this RectTransform rectTransform)
        {
            return rectTransform.rect.height;
        }

        public static void SetHeight(this RectTransform rectTransform, float height)
        {
            rectTransform.sizeDelta = new Vector2(rectTransform.sizeDelta.x, height);
        }
    }
}
