/*
 * Clickable image whose hit area follows the sprite's opaque pixels. It tints gray while pressed
 * and invokes onClick on a click.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using Ixberex;
using System;

namespace SydaTia.Game
{
    public class PolygonButton : MonoBehaviour, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
    {
        public Action onClick;
        private Image m_Image;

        // Use this for initialization
        void Start()
        {
            m_Image = GetComponent<Image>();
            // A pointer hit needs an alpha of at least 0.1, so clicks pass through the sprite's
            // transparent areas.
            m_Image.alphaHitTestMinimumThreshold = 0.1f;
        }

        public void OnPointerClick(PointerEventData eventData)
        {
            onClick?.Invoke();
        }

        public void OnPointerDown(PointerEventData eventData)
        {
            m_Image.color = Color.gray;
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            // Restores plain white, not any earlier tint.
            m_Image.color = Color.white;
        }
    }
}
