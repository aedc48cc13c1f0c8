// Stand-in for the HyperCasualGame library (namespace HyperCasualGame.UI): the game imports it and uses nothing, so the namespace only has to exist.
namespace HyperCasualGame.UI
{
    internal static class NamespaceMarker
    {
    }
}
