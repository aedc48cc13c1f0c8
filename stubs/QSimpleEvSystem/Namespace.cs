// Stand-in for the QSimpleEvSystem library (namespace QSimpleEvSystem): the game imports it and uses nothing, so the namespace only has to exist.
namespace QSimpleEvSystem
{
    internal static class NamespaceMarker
    {
    }
}
