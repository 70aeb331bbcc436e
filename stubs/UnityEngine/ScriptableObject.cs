// Stands in for UnityEngine.ScriptableObject: a data asset class (engine2 adds CreateInstance and loading).
namespace UnityEngine
{
    public partial class ScriptableObject : Object
    {
    }
}
