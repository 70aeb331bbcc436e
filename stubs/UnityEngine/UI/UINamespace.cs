// Stands in for the UnityEngine.UI namespace (uGUI): five game files name it in a `using` line and use none of its types.
namespace UnityEngine.UI
{
    internal static class UINamespace
    {
    }
}
