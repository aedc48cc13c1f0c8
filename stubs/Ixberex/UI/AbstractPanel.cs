// Stand-in for the Ixberex framework's UI: the panel base classes (AbstractPanel, AbstractAnimPanel).
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public abstract class AbstractPanel : MonoBehaviour
    {
        protected int m_SortingOrder;

        private bool m_Inited;
        // Events registered through RegisterEvent: key, handler, and how to unregister it.
        private readonly List<(int key, OnEvent fun, Action unregister)> m_Events = new List<(int, OnEvent, Action)>();

        // The highest order the panel draws at; effects shown in the panel use it.
        public int maxSortingOrder
        {
            get { return m_SortingOrder + 1; }
        }

        internal int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        protected virtual void OnUIInit()
        {
        }

        protected virtual void OnPanelOpen(params object[] args)
        {
        }

        protected virtual void OnOpen()
        {
        }

        protected virtual void OnClose()
        {
        }

        public virtual BackKeyCodeResult OnBackKeyDown()
        {
            return BackKeyCodeResult.NONE;
        }

        public void CloseSelfPanel()
        {
            UIMgr.S.ClosePanel(this);
        }

        // Opens a panel that belongs to this one: it is placed just below this panel (or at the
        // given order) and closed together with it.
        public void OpenDependPanel<T>(T uiID, int sortingOrder = -1, Action<AbstractPanel> listener = null, params object[] args)
        {
            UIMgr.S.OpenDependPanel(this, uiID, sortingOrder, listener, args);
        }

        public void SendEvent<T>(T key, params object[] args)
        {
            EventSystem.S.Send(key, args);
        }

        // Registered once however often it is called while open; unregistered when the panel closes.
        public void RegisterEvent<T>(T key, OnEvent fun)
        {
            int id = Convert.ToInt32(key);
            if (m_Events.Exists(e => e.key == id && e.fun == fun))
            {
                return;
            }
            EventSystem.S.Register(key, fun);
            m_Events.Add((id, fun, () => EventSystem.S.UnRegister(key, fun)));
        }

        // Called by UIMgr on every open: OnUIInit the first time, then OnPanelOpen and OnOpen.
        internal virtual void HandleOpen(object[] args)
        {
            if (!m_Inited)
            {
                m_Inited = true;
                OnUIInit();
            }
            OnPanelOpen(args);
            OnOpen();
        }

        // Called by UIMgr when the panel closes, before it is destroyed.
        internal void HandleClose()
        {
            OnClose();
            foreach ((int key, OnEvent fun, Action unregister) e in m_Events)
            {
                e.unregister();
            }
            m_Events.Clear();
        }
    }

    public abstract class AbstractAnimPanel : AbstractPanel
    {
        // Length of the (not drawn) show and hide animations, in game seconds.
        private const float AnimTime = 0.2f;

        private bool m_Hiding;
        private Coroutine m_ShowAnim;

        protected virtual void OnPanelShowComplete()
        {
        }

        protected virtual void OnPanelHideBegin()
        {
        }

        protected virtual void OnPanelHideComplete()
        {
        }

        // Starts the hide animation; the panel decides in OnPanelHideComplete whether to close.
        public void HideSelfWithAnim()
        {
            if (m_Hiding)
            {
                return;
            }
            m_Hiding = true;
            if (m_ShowAnim != null)
            {
                StopCoroutine(m_ShowAnim);
                m_ShowAnim = null;
            }
            OnPanelHideBegin();
            StartCoroutine(HideAnim());
        }

        internal override void HandleOpen(object[] args)
        {
            m_Hiding = false;
            base.HandleOpen(args);
            if (m_ShowAnim != null)
            {
                StopCoroutine(m_ShowAnim);
            }
            m_ShowAnim = StartCoroutine(ShowAnim());
        }

        private IEnumerator ShowAnim()
        {
            yield return new WaitForSeconds(AnimTime);
            m_ShowAnim = null;
            OnPanelShowComplete();
        }

        private IEnumerator HideAnim()
        {
            yield return new WaitForSeconds(AnimTime);
            m_Hiding = false;
            OnPanelHideComplete();
        }
    }
}
