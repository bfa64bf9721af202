// Stand-in for the Unity UI Extensions namespace UnityEngine.UI.Extensions: src only imports it, uses no type.
namespace UnityEngine.UI.Extensions
{
    internal static class UIExtensionsNamespace
    {
    }
}
