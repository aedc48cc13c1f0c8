// Stand-in for the Ixberex framework (in-house): ResLoader, which loads a view by its file name from anywhere under Resources.
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Object = UnityEngine.Object;

namespace Ixberex
{
    public class ResLoader
    {
        // View file name (no extension) -> its Resources path (no extension); built once.
        private static Dictionary<string, string> s_Index;

        static ResLoader()
        {
            EngineHost.ResetHooks += () => s_Index = null;
        }

        public static ResLoader Allocate(string loaderName)
        {
            return new ResLoader();
        }

        // The view whose file name is assetName, or null when there is none.
        public Object LoadSync(string assetName)
        {
            if (s_Index == null)
            {
                s_Index = BuildIndex();
            }
            string path;
            return s_Index.TryGetValue(assetName, out path) ? Resources.Load(path) : null;
        }

        private static Dictionary<string, string> BuildIndex()
        {
            var index = new Dictionary<string, string>();
            string root = Path.Combine(Application.dataPath, "Resources");
            if (!Directory.Exists(root))
            {
                return index;
            }
            string[] files = Directory.GetFiles(root, "*.json", SearchOption.AllDirectories);
            Array.Sort(files, StringComparer.Ordinal);
            foreach (string file in files)
            {
                string name = Path.GetFileNameWithoutExtension(file);
                if (!index.ContainsKey(name))
                {
                    string relative = Path.GetRelativePath(root, file).Replace('\\', '/');
                    index.Add(name, relative.Substring(0, relative.Length - ".json".Length));
                }
            }
            return index;
        }
    }
}
