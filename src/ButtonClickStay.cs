/*
 * Repeats an action while a button is held. It fires once on press and then faster, waiting 0.7,
 * 0.45 and 0.2 seconds, then 0.1 seconds from there on. Pointer down starts the repeat coroutine
 * and sends a press event. Pointer up stops it, resets the delay and sends a release event.
 */
using System;
using System.Collections;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using Ixberex;

namespace SydaTia.Game
{
    [RequireComponent(typeof(Button))]
    public class ButtonClickStay : MonoBehaviour, IPointerDownHandler, IPointerUpHandler
    {
        /// <summary>
        /// Delay in seconds before the next repeat. It starts at 0.95 and is cut before each
        /// action.
        /// </summary>
        private float interval = 0.95f;
        private bool click = false;
        private Button btn;
        private Coroutine m_ClickCoroutine;
        public Action clickAction;
        public void OnPointerDown(PointerEventData eventData)
        {
            if (btn.interactable)
            {
                click = true;
                m_ClickCoroutine = StartCoroutine(UpdateClick());

                TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnMainGameBtnPointDown);
            }
        }

        public void OnPointerUp(PointerEventData eventData)
        {
            click = false;
            // Reset so that the next hold starts slow again.
            interval = 0.95f;
            if (m_ClickCoroutine != null)
            {
                StopCoroutine(m_ClickCoroutine);
                m_ClickCoroutine = null;
            }
            TSingleton<Ixberex.EventSystem>.S.Send(EventID.OnMainGameBtnPointUp);
        }

        // Start is called before the first frame update
        void Start()
        {
            btn = GetComponent<Button>();
        }

        private IEnumerator UpdateClick()
        {
            // Ends on release, or as soon as the button stops being interactable.
            while (click && btn.interactable)
            {
                // Trace: 0.95 becomes 0.7, then 0.45, then 0.2. Then 0.2 minus 0.25 clamps to 0.1,
                // where it stays.
                if (interval >= 0.1f)
                {
                    interval -= 0.25f;
                }
                interval = Mathf.Max(0.1f, interval);
                clickAction?.Invoke();
                yield return new WaitForSeconds(interval);
            }
        }
    }
}
