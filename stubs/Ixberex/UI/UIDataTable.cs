// Stand-in for the Ixberex framework's UI: the panel registry (UIDataTable, PanelData, PageData).
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public class PanelData
    {
        // Format of a panel's view path; {0} is the path given to AddPanelData.
        public static string PREFIX_PATH = "{0}";

        public string path;

        // The path for Resources.Load: the formatted path without a leading "Resources/".
        public string resourcesPath
        {
            get
            {
                string full = string.Format(PREFIX_PATH, path);
                return full.StartsWith("Resources/") ? full.Substring("Resources/".Length) : full;
            }
        }
    }

    public class PageData
    {
        public static string PREFIX_PATH = "{0}";
    }

    public static class UIDataTable
    {
        private static readonly Dictionary<(Type, int), PanelData> s_Panels = new Dictionary<(Type, int), PanelData>();

        static UIDataTable()
        {
            EngineHost.ResetHooks += Clear;
        }

        // Views are always read from Resources, so the mode changes nothing.
        public static void SetABMode(bool abMode)
        {
        }

        // The second argument is the panel's class in the framework; the game always passes null,
        // and the class is found on the view instead. The last two (cache flags) are not used.
        public static void AddPanelData<T>(T uiID, Type panelType, string path, bool singleton = true, int cacheCount = 0)
        {
            s_Panels[Key(uiID)] = new PanelData { path = path };
        }

        internal static PanelData Get<T>(T uiID)
        {
            PanelData data;
            s_Panels.TryGetValue(Key(uiID), out data);
            return data;
        }

        internal static (Type, int) Key<T>(T uiID)
        {
            return (uiID.GetType(), Convert.ToInt32(uiID));
        }

        private static void Clear()
        {
            s_Panels.Clear();
            PanelData.PREFIX_PATH = "{0}";
            PageData.PREFIX_PATH = "{0}";
        }
    }
}
