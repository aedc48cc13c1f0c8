using Ixberex;

namespace SydaTia.Game
{
    /// <summary>
    /// Holds the objects that guide steps point at; the game has no guide steps yet.
    /// </summary>
    public class GuideObjectMgr : TSingleton<GuideObjectMgr>
    {
        public void Init()
        {
        }
    }
}
