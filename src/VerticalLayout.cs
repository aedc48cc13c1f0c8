/*
 * Stacks active children from top to bottom. Each child is anchored at the parent's top center
 * with a centered pivot. Each one is then placed below the bottom edge of the previous active
 * child.
 */
using UnityEngine;
using System;
using Ixberex;

/// <summary>
/// 由上至下的垂直布局
/// </summary>
[System.Serializable]
public class VerticalLayout : MonoBehaviour
{
    /**
     * 刷新平滑系数
     **/
    [SerializeField]
    float rebuildSmooth =0.3f;

    /**
     * pading
     **/
    [SerializeField]
    float pading;

    /**
     * 间隔
     **/
    [SerializeField]
    public float spacing;
    /// <summary>
    /// 构建子物体
    /// </summary>
    public void BuildChild()
    {
        transform.rectTransform().pivot = new Vector2(0.5f, 1);


        Vector2 parentPos = Vector2.zero;

        Vector2 targetPos = Vector2.zero;

        for (int i = 0; i < transform.childCount; i++)
        {
            // Inactive children are skipped and take no space.
            if (transform.GetChild(i).gameObject.activeSelf)
            {
                var child = transform.GetChild(i);
                child.rectTransform().anchorMax = new Vector2(0.5f, 1);
                child.rectTransform().anchorMin = new Vector2(0.5f, 1);
                child.rectTransform().pivot = new Vector2(0.5f, 0.5f);

                //处理间隔
                targetPos = parentPos - new Vector2(0, 0.5f * child.rectTransform().rect.height);
                // Spacing is skipped when the loop index is 0 or the child has almost no height.
                // If the first child is inactive, the first active child still gets spacing. For
                // example, heights 100 and 50 with spacing 10 put the centers at -50 and -135.
                targetPos.y = targetPos.y - ((Mathf.Abs(targetPos.y - parentPos.y) <= 0.001f || i == 0) ? 0 : spacing);
                child.rectTransform().anchoredPosition = targetPos;
                // The next child starts from this child's bottom edge; in the example that is
                // -100, then -160.
                parentPos = targetPos - new Vector2(0, 0.5f * child.rectTransform().rect.height);
            }

        }

    }

}
