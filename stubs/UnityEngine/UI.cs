// Plain stand-in for Unity 5's UnityEngine.UI namespace, written for this project. The game only
// imports the namespace and uses none of its types, so this only makes the namespace exist.
namespace UnityEngine.UI
{
    internal static class NamespaceMarker { }
}
