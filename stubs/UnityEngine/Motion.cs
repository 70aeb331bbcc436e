// Stands in for UnityEngine.Motion: the base of animation clips.
namespace UnityEngine
{
    public class Motion : Object
    {
    }
}
