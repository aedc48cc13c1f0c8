/*
 * Caches two localized strings, a per-second suffix starting with "/" and a level label; both stay
 * null until Init runs.
 */
using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// 语言辅助类，用于获得常用但需要频繁拼接、修改的字符串
    /// </summary>
    public class LanuageHelper : TSingleton<LanuageHelper>
    {
        public string perSecond;
        public string level;

        public void Init() 
        {
            perSecond = "/" + TDLanguageTable.Get("Second");
            level = TDLanguageTable.Get("MainGamePanel_LevelButton");
        }
    }
}
