// Stand-in for the Ixberex framework (in-house): TDLanguageTable (texts by key from Resources/Data/Language.txt) and I18Mgr.
using System.Collections.Generic;
using UnityEngine;

namespace Ixberex
{
    public static class TDLanguageTable
    {
        private static Dictionary<string, string> s_Texts;

        static TDLanguageTable()
        {
            EngineHost.ResetHooks += () => s_Texts = null;
        }

        // The text for the key; the key itself when there is none.
        public static string Get(string key)
        {
            if (s_Texts == null)
            {
                s_Texts = Load();
            }
            string text;
            return key != null && s_Texts.TryGetValue(key, out text) ? text : key ?? "";
        }

        private static Dictionary<string, string> Load()
        {
            var texts = new Dictionary<string, string>();
            TextAsset asset = Resources.Load<TextAsset>("Data/Language");
            if (asset == null)
            {
                Log.e("Language file not found: Data/Language");
                return texts;
            }
            var reader = new DataStreamReader(asset.bytes);
            int[] index = reader.GetFieldIndex(new Dictionary<string, int> { { "Key", 0 }, { "Text", 1 } });
            for (int row = 0; row < reader.GetRowCount(); row++)
            {
                string key = null;
                string text = "";
                int i;
                while ((i = reader.MoreFieldOnRow()) != -1)
                {
                    if (index[i] == 0)
                    {
                        key = reader.ReadString();
                    }
                    else if (index[i] == 1)
                    {
                        text = reader.ReadString();
                    }
                }
                if (!string.IsNullOrEmpty(key))
                {
                    texts[key] = text;
                }
            }
            return texts;
        }
    }

    public class I18Mgr : TSingleton<I18Mgr>
    {
        public SystemLanguage language { get; } = SystemLanguage.English;
    }
}
