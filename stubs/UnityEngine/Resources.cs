// Stand-in for UnityEngine (Unity engine): Resources (views as prefabs, text files as TextAssets) and TextAsset.
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
    // "A/B" is <dataPath>/Resources/A/B.json (a view, loaded once into a prefab), else A/B.txt or A/B.bytes.
    public static class Resources
    {
        private static readonly Dictionary<string, Object> s_Cache = new Dictionary<string, Object>();

        public static Object Load(string path)
        {
            if (s_Cache.TryGetValue(path, out Object cached))
            {
                return cached;
            }
            string file = Path.Combine(Application.dataPath, "Resources", path);
            Object result = null;
            // A .json file is built into a view prefab through ViewLoader here, whereas Unity
            // would load it as a TextAsset.
            if (File.Exists(file + ".json"))
            {
                result = ViewLoader.Load(file + ".json");
            }
            else if (File.Exists(file + ".txt"))
            {
                result = new TextAsset(File.ReadAllBytes(file + ".txt")) { name = Path.GetFileName(path) };
            }
            else if (File.Exists(file + ".bytes"))
            {
                result = new TextAsset(File.ReadAllBytes(file + ".bytes")) { name = Path.GetFileName(path) };
            }
            if (result != null)
            {
                s_Cache[path] = result;
            }
            return result;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }

        /// <summary>
        /// Frees nothing and returns no AsyncOperation in this stub, unlike Unity.
        /// </summary>
        public static void UnloadUnusedAssets()
        {
        }

        internal static void Reset()
        {
            s_Cache.Clear();
        }
    }

    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(byte[] bytes)
        {
            m_Bytes = bytes;
        }

        public byte[] bytes
        {
            get { return m_Bytes; }
        }

        public string text
        {
            get
            {
                using (var reader = new StreamReader(new MemoryStream(m_Bytes), Encoding.UTF8, true))
                {
                    return reader.ReadToEnd();
                }
            }
        }
    }
}
