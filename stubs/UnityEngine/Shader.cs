// Stands in for UnityEngine.Shader: a shader known by name only.
namespace UnityEngine
{
    public class Shader : Object
    {
        public static Shader Find(string name) { return new Shader { name = name }; }

        public static int PropertyToID(string name) { return Animator.StringToHash(name); }

        public int renderQueue { get; set; } = 2000;
    }
}
