/*
 * Sets every child Renderer to the parent canvas's sorting order plus offset, so effects draw
 * relative to that canvas.
 */
using UnityEngine;

public class SetEffectOrder : MonoBehaviour {


    [SerializeField]
    Canvas parentCanvas;

    [SerializeField]
    int offset = 0;

    public void RefreshSortingOrder()
    {
        SetOrder();
    }

    public void SetOrder()
    {
        if (parentCanvas == null) {
            return;
        }

        Renderer[] allRenderers = GetComponentsInChildren<Renderer>();
        foreach (var renderer in allRenderers)
        {
            // For example, canvas order 10 with offset 2 gives 12.
            renderer.sortingOrder = parentCanvas.sortingOrder + offset;
        }

    }
}
