// Stand-in for the Proto library (namespace Proto): the game imports it and uses nothing, so the namespace only has to exist.
namespace Proto
{
    internal static class NamespaceMarker
    {
    }
}
