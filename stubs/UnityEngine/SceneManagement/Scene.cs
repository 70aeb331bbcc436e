// Stands in for UnityEngine.SceneManagement.Scene: a loaded scene, known by name.
namespace UnityEngine.SceneManagement
{
    public struct Scene
    {
        internal Scene(string name, int buildIndex)
        {
            this.name = name;
            this.buildIndex = buildIndex;
        }

        public string name { get; private set; }
        public int buildIndex { get; private set; }
        public bool isLoaded { get { return name != null; } }
        public string path { get { return name == null ? null : "Assets/" + name + ".unity"; } }

        public bool IsValid() { return name != null; }

        public override int GetHashCode() { return (name ?? "").GetHashCode(); }
        public override bool Equals(object other) { return other is Scene && ((Scene)other).name == name; }
        /// <summary>
        /// Scenes are equal by name here; Unity compares scene handles.
        /// </summary>
        public static bool operator ==(Scene a, Scene b) { return a.name == b.name; }
        public static bool operator !=(Scene a, Scene b) { return a.name != b.name; }
    }
}
