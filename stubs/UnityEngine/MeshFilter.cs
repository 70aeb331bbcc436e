// Stands in for UnityEngine.MeshFilter: holds a mesh.
namespace UnityEngine
{
    public class MeshFilter : Component
    {
        Mesh shared;
        bool own;

        public Mesh sharedMesh { get { return shared; } set { shared = value; own = false; } }

        public Mesh mesh
        {
            get
            {
                if (!own)
                {
                    var copy = new Mesh { name = shared == null ? "" : shared.name + " Instance" };
                    // The copy shares the shared mesh's arrays instead of cloning them. In this
                    // stub, writing into mesh.vertices[0] also changes sharedMesh, while Unity's
                    // getters return fresh arrays.
                    if (shared != null) { copy.vertices = shared.vertices; copy.uv = shared.uv; copy.colors = shared.colors; copy.triangles = shared.triangles; }
                    shared = copy;
                    own = true;
                }
                return shared;
            }
            set { shared = value; own = true; }
        }
    }
}
