// Stand-in for the RSG library (namespace RSG): the game imports it and uses nothing, so the namespace only has to exist.
namespace RSG
{
    internal static class NamespaceMarker
    {
    }
}
