/*
 * Platform panel that takes all its behaviour unchanged from BasePlatformPanel.
 */
using Ixberex;

namespace SydaTia.Game
{
    public class PlatformPanel : BasePlatformPanel
    {
    }
}
