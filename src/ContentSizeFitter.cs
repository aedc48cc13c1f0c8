/*
 * Sets this RectTransform's height to span its active children vertically, plus a fixed offset.
 * Only the height changes, and nothing in this class calls BuildRect itself.
 */
using UnityEngine;
using QuickEngine.Extensions;

namespace SydaTia.Game
{
    public class ContentSizeFitter : MonoBehaviour
    {
        /// <summary>
        /// Extra height added on top of the children's vertical span.
        /// </summary>
        public float offset = 0f;

        public void BuildRect()
        {
            bool isSizeInit = false;
            float topY = -1f;
            float bottomY = -1f;
            Transform child;
            for (int i = 0; i < transform.childCount; i++)
            {
                child = transform.GetChild(i);
                // Inactive children take up no space.
                if (!child.gameObject.activeSelf)
                    continue;
                if (!isSizeInit)
                {
                    isSizeInit = true;
                    // Edges come from the pivot. A child at y 0 with height 100 and pivot 0.5
                    // spans 50 to -50. A second child at y -120 with height 40 and pivot 1 spans
                    // -120 to -160, so the height is 210 plus offset.
                    topY = child.localPosition.y + child.rectTransform().GetHeight() * (1 - child.rectTransform().pivot.y);
                    bottomY = child.localPosition.y - child.rectTransform().GetHeight() * (child.rectTransform().pivot.y);
                }
                float tempY = child.localPosition.y + child.rectTransform().GetHeight() * (1 - child.rectTransform().pivot.y);
                if (tempY > topY)
                {
                    topY = tempY;
                }
                tempY = child.localPosition.y - child.rectTransform().GetHeight() * child.rectTransform().pivot.y;
                if (tempY < bottomY)
                {
                    bottomY = tempY;
                }
            }
            // With no active children both bounds stay at -1, so the height is just the offset.
            transform.rectTransform().SetHeight(topY - bottomY + offset);
        }
    }
}
