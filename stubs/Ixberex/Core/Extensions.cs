// Stand-in for the Ixberex framework (in-house): extension methods (CallWithDelay, rectTransform, SetAllLayer).
using System;
using UnityEngine;

namespace Ixberex
{
    public static class IxberexExtensions
    {
        // Calls action after `seconds` of game time (a delay <= 0 means the next frame), unless the host
        // was destroyed by then.
        public static void CallWithDelay(this MonoBehaviour host, Action action, float seconds)
        {
            FrameworkRunner.Delay(host, action, seconds);
        }

        public static RectTransform rectTransform(this Transform transform)
        {
            return transform as RectTransform;
        }

        // Sets the layer of the object and of everything below it.
        public static void SetAllLayer(this GameObject go, int layer)
        {
            go.layer = layer;
            Transform t = go.transform;
            for (int i = 0; i < t.childCount; i++)
            {
                t.GetChild(i).gameObject.SetAllLayer(layer);
            }
        }
    }
}
