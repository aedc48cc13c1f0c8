// Stand-in for UnityEngine.SceneManagement (Unity engine): the game imports it and uses nothing, so the namespace only has to exist.
namespace UnityEngine.SceneManagement
{
    internal static class NamespaceMarker
    {
    }
}
