// Stand-in for the Ixberex framework's UI: the panel manager (UIMgr).
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Ixberex
{
    public class UIMgr : TMonoSingleton<UIMgr>
    {
        // Sorting orders given to panels are this far apart; OpenTopPanel's panels start above TopLayer,
        // so a panel opened with OpenPanel stays below them.
        private const int OrderStep = 10;
        private const int TopLayer = 1000;

        private class PanelHandle
        {
            public (Type, int) key;
            public GameObject gameObject;
            public AbstractPanel panel;
            public int sortingOrder;
            // The panels this one was opened for with OpenDependPanel; it closes with the last.
            public readonly List<PanelHandle> owners = new List<PanelHandle>();
        }

        // Open panels, bottom-most first.
        private readonly List<PanelHandle> m_Panels = new List<PanelHandle>();
        private UIRoot m_Root;

        public void OpenPanel<T>(T uiID, params object[] args)
        {
            Open(uiID, null, args, null, -1, false);
        }

        public void OpenPanel<T>(T uiID, Action<AbstractPanel> listener, params object[] args)
        {
            Open(uiID, listener, args, null, -1, false);
        }

        public void OpenTopPanel<T>(T uiID, Action<AbstractPanel> listener = null, params object[] args)
        {
            Open(uiID, listener, args, null, -1, true);
        }

        // The open panel of that id, or null (also null for a view without an AbstractPanel).
        public AbstractPanel FindPanel<T>(T uiID)
        {
            PanelHandle handle = Find(UIDataTable.Key(uiID));
            return handle == null ? null : handle.panel;
        }

        public void ClosePanelAsUIID<T>(T uiID)
        {
            PanelHandle handle = Find(UIDataTable.Key(uiID));
            if (handle != null)
            {
                Close(handle);
            }
        }

        public void ClosePanel(AbstractPanel panel)
        {
            PanelHandle handle = m_Panels.Find(h => h.panel == panel);
            if (handle != null)
            {
                Close(handle);
            }
        }

        internal void OpenDependPanel<T>(AbstractPanel owner, T uiID, int sortingOrder, Action<AbstractPanel> listener, object[] args)
        {
            Open(uiID, listener, args, m_Panels.Find(h => h.panel == owner), sortingOrder, false);
        }

        private void Open<T>(T uiID, Action<AbstractPanel> listener, object[] args, PanelHandle owner, int sortingOrder, bool onTop)
        {
            (Type, int) key = UIDataTable.Key(uiID);
            PanelHandle handle = Find(key);
            if (handle == null)
            {
                PanelData data = UIDataTable.Get(uiID);
                if (data == null)
                {
                    Log.w("no panel registered for " + uiID);
                    return;
                }
                GameObject prefab = Resources.Load(data.resourcesPath) as GameObject;
                if (prefab == null)
                {
                    Log.w("no view for panel " + uiID + " at " + data.resourcesPath);
                    return;
                }
                GameObject go = Object.Instantiate(prefab, GetRootCanvas().transform) as GameObject;
                go.name = prefab.name;
                handle = new PanelHandle { key = key, gameObject = go, panel = go.GetComponent<AbstractPanel>() };
                m_Panels.Add(handle);
            }

            if (owner != null)
            {
                if (!handle.owners.Contains(owner))
                {
                    handle.owners.Add(owner);
                }
                SetOrder(handle, sortingOrder >= 0 ? sortingOrder : owner.sortingOrder - 1);
            }
            else
            {
                int top = onTop ? TopLayer : 0;
                foreach (PanelHandle other in m_Panels)
                {
                    if (other != handle && !other.owners.Contains(handle) && (onTop || other.sortingOrder < TopLayer))
                    {
                        top = Math.Max(top, other.sortingOrder);
                    }
                }
                SetOrder(handle, top + OrderStep);
                // Panels opened for this one stay just below it.
                foreach (PanelHandle depend in m_Panels)
                {
                    if (depend.owners.Contains(handle))
                    {
                        SetOrder(depend, handle.sortingOrder - 1);
                    }
                }
            }
            Restack();

            if (handle.panel != null)
            {
                handle.panel.HandleOpen(args);
            }
            if (listener != null)
            {
                listener(handle.panel);
            }
        }

        private void Close(PanelHandle handle)
        {
            if (!m_Panels.Remove(handle))
            {
                return;
            }
            if (handle.panel != null)
            {
                handle.panel.HandleClose();
            }
            foreach (PanelHandle depend in m_Panels.ToList())
            {
                if (depend.owners.Remove(handle) && depend.owners.Count == 0)
                {
                    Close(depend);
                }
            }
            handle.gameObject.SetActive(false);
            Object.Destroy(handle.gameObject);
        }

        private PanelHandle Find((Type, int) key)
        {
            return m_Panels.Find(h => h.key == key);
        }

        private void SetOrder(PanelHandle handle, int order)
        {
            handle.sortingOrder = order;
            if (handle.panel != null)
            {
                handle.panel.sortingOrder = order;
            }
            Canvas canvas = handle.gameObject.GetComponent<Canvas>();
            if (canvas != null)
            {
                canvas.sortingOrder = order;
            }
        }

        // Orders the open panels by sorting order, and their views under the root the same way
        // (the last sibling is drawn on top).
        private void Restack()
        {
            List<PanelHandle> sorted = m_Panels.OrderBy(h => h.sortingOrder).ToList();
            m_Panels.Clear();
            m_Panels.AddRange(sorted);
            foreach (PanelHandle handle in m_Panels)
            {
                handle.gameObject.transform.SetAsLastSibling();
            }
        }

        private Canvas GetRootCanvas()
        {
            if (m_Root == null)
            {
                m_Root = FindObjectOfType<UIRoot>();
                if (m_Root == null)
                {
                    m_Root = UIRoot.Create();
                }
            }
            return m_Root.rootCanvas;
        }

        // The back key goes to the open panels from the top down until one handles it.
        private void Update()
        {
            if (!Input.GetKeyDown(KeyCode.Escape))
            {
                return;
            }
            List<PanelHandle> topDown = m_Panels.ToList();
            topDown.Reverse();
            foreach (PanelHandle handle in topDown)
            {
                if (m_Panels.Contains(handle) && handle.panel != null && handle.gameObject.activeSelf
                    && handle.panel.OnBackKeyDown() == BackKeyCodeResult.PROCESS)
                {
                    return;
                }
            }
        }
    }
}
